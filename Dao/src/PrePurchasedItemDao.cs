/*
 * Lists one client's PrePurchasedItem rows, newest first.
 */
using System.Collections.Generic;
using Dao.Generic;
using System.Linq;
namespace Dao
{
	public class PrePurchasedItemDao : HibernateDao<PrePurchasedItem, string>, IPrePurchasedItemDao
	{
		#region IPrePurchasedItemDao Members


		/// <summary>
		/// Orders by CreatedAt, inherited from Trackable, descending; when no row matches, the
		/// result is an empty list.
		/// </summary>
		public IList<PrePurchasedItem> GetAllByClient(string cliendId)
		{
		    return 
				CurrentSession.QueryOver<PrePurchasedItem>()
					.Where(p=>p.ClientId==cliendId)
					.OrderBy(a=> a.CreatedAt).Desc
					.List();
		}

		#endregion
	}
}
