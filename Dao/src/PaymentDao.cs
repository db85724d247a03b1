/*
 * Lists payments either for one invoice or for one account, each through an equality query on the
 * matching string id in the current session.
 */
using System.Collections.Generic;
using Dao.Generic;

namespace Dao
{
    public class PaymentDao : HibernateDao<Payment,string> , IPaymentDao
    {
        public IList<Payment> FindByInvoiceId(string invoiceId)
        {
            IList<Payment> list = CurrentSession.QueryOver<Payment>().Where(p => p.InvoiceId == invoiceId).List();
            return list;
        }

        public IList<Payment> FindByAccountId(string accountId)
        {
            IList<Payment> list = CurrentSession.QueryOver<Payment>().Where(p => p.AccountId == accountId).List();
            return list;
        }
    }
}
