using Dao.Generic;

namespace Dao
{
    /// <summary>
    /// Dao for roles.
    /// </summary>
    public interface IAppRoleDao : IGenericDao<AppRole, string>
    {
    }
}
