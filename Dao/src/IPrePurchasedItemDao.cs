/*
 * Adds a per-client lookup to the generic DAO contract for PrePurchasedItem.
 */
using Dao.Generic;
using System.Collections.Generic;
namespace Dao
{
	public interface IPrePurchasedItemDao : IGenericDao<PrePurchasedItem, string>
	{
		IList<PrePurchasedItem> GetAllByClient(string cliendId);
	}
}
