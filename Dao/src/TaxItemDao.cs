/*
 * All persistence for TaxItem, keyed by a string id, comes from HibernateDao.
 */
using Dao.Generic;
namespace Dao
{
	public class TaxItemDao : HibernateDao<TaxItem, string>, ITaxItemDao
	{
	}
}
