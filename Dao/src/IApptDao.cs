/*
 * Data access for Appt entities keyed by string id, adding a last-number query.
 */
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IApptDao : IGenericDao<Appt, string>
    {
        int getLastNo();
        
    }


}
