/*
 * Data access for MyFile entities keyed by string id, adding a listing of the files held by one
 * owner id.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IMyFileDao : IGenericDao<MyFile, string>
    {
        IList<MyFile> ListByOwner(string ownerId);

    }
}
