using Dao.Generic;

namespace Dao
{
    /// <summary>
    /// Dao for category product items.
    /// </summary>
    public interface ICatProdItemDao : IGenericDao<CatProdItem, string>
    {
    }
}
