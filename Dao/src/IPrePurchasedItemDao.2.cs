/*
 * Data access for pre-purchased items keyed by string id, adding a listing of all such items held
 * by one client id.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IPrePurchasedItemDao : IGenericDao<PrePurchasedItem, string>
    {
        IList<PrePurchasedItem> GetAllByClient(string cliendId);
        
    }


}
