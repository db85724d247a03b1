/*
 * Payment data access keyed by string id, adding queries for all payments tied to one invoice id
 * or to one account id.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IPaymentDao : IGenericDao<Payment, string>
    {
        IList<Payment> FindByInvoiceId(string invoiceId);
        IList<Payment> FindByAccountId(string accountId);  
        
    }


}
