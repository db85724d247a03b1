using Dao.Generic;

namespace Dao
{
    /// <summary>
    /// Dao for tax items.
    /// </summary>
    public interface ITaxItemDao : IGenericDao<TaxItem, string>
    {
    }
}
