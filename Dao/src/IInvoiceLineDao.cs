/*
 * Invoice line data access keyed by string id, adding a lookup of all lines for one invoice, and
 * of a single line by id or by reference id.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IInvoiceLineDao : IGenericDao<InvoiceLine, string>
    {
        IList<InvoiceLine> FindByInvoiceId(string invoiceId);
        InvoiceLine FindById(string id);
        InvoiceLine FindByRefId(string refId);

    }


}
