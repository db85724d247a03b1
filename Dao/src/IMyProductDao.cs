using Dao.Generic;

namespace Dao
{
    /// <summary>
    /// Dao for products.
    /// </summary>
    public interface IMyProductDao : IGenericDao<MyProduct, string>
    {
    }
}
