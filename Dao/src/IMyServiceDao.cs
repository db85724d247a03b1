/*
 * Data access for MyService entities keyed by string id, adding a listing of every service sorted
 * by name.
 */
using Common;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IMyServiceDao : IGenericDao<MyService, string>
    {
        IList<MyService> ListByName();


    }
}
