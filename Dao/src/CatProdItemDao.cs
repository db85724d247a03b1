using Dao;
using Dao.Generic;

namespace Dao
{
    /// <summary>
    /// Dao for category product items.
    /// </summary>
    public class CatProdItemDao : HibernateDao<CatProdItem, string>, ICatProdItemDao
    {
		
    }
	//class
}
