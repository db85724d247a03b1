/*
 * All persistence for MyProduct, keyed by a string id, comes from HibernateDao.
 */
using Dao.Generic;
namespace Dao
{
	public class MyProductDao : HibernateDao<MyProduct, string>, IMyProductDao
	{
	}
}
