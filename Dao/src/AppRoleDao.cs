using Dao;
using Dao.Generic;
using NHibernate;
using NHibernate.Criterion;

namespace Dao
{
    /// <summary>
    /// Dao for roles.
    /// </summary>
    public class AppRoleDao : HibernateDao<AppRole, string>, IAppRoleDao
    {
    }
}
