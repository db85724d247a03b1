using Dao.Generic;

namespace Dao
{
    /// <summary>
    /// Dao for log entries.
    /// </summary>
    public interface ILogDao : IGenericDao<Log, string>
    {
    }
}
