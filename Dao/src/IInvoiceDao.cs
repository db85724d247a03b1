/*
 * Invoice data access keyed by string id, adding the last invoice number and lookups by id, by
 * invoice number and by client id.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IInvoiceDao : IGenericDao<Invoice, string>
    {
        int getLastNo();
        Invoice FindById(string id);    
        Invoice FindByNo(int invoiceNo);
        IList<Invoice> FindByClientId(string clientId);
    }


}
