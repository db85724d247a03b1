using Dao.Generic;

namespace Dao
{
    /// <summary>
    /// Dao for point items.
    /// </summary>
    public interface IPointItemDao : IGenericDao<PointItem, string>
    {
    }
}
