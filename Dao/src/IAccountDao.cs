/*
 * Account data access keyed by string id, adding a lookup by name.
 */
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IAccountDao : IGenericDao<Account, string>
    {
        Account GetByName(string name);     
    }


}
