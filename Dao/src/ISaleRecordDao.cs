/*
 * Sale record data access keyed by string id, adding lookups by order item id, by invoice id and
 * by product id, plus the last number.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface ISaleRecordDao : IGenericDao<SaleRecord, string>
    {
        SaleRecord FindByOrderItemId(string orderId);
        IList<SaleRecord> FindByInvoiceId(string invoiceId);
        int getLastNo();
        IList<SaleRecord> FindByProductId(string prodId);
        
    }


}
