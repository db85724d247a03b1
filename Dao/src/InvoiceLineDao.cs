/*
 * Fetches invoice lines by invoice, by id or by RefId, and forces their TaxItems collections to
 * load in the first two cases.
 */
using System.Collections.Generic;
using Dao.Generic;
using NHibernate;

// ReSharper disable once CheckNamespace
namespace Dao
{
    public class InvoiceLineDao : HibernateDao<InvoiceLine, string>, IInvoiceLineDao
    {
        public IList<InvoiceLine> FindByInvoiceId(string invoiceId)
        {
            IList<InvoiceLine> retList = CurrentSession.QueryOver<InvoiceLine>().Where(p=>p.InvoiceId==invoiceId).List();
            foreach (InvoiceLine line in retList)
            {
                // Initialize loads the collection now, so callers can read TaxItems after the
                // session that produced the line has closed.
                NHibernateUtil.Initialize(line.TaxItems);
            }
            return retList;
        }

        public InvoiceLine FindById(string id)
        {
            InvoiceLine line = CurrentSession.QueryOver<InvoiceLine>().Where(p=>p.Id==id).SingleOrDefault();
            // The null check skips Initialize when no line has this id.
            if (line != null) NHibernateUtil.Initialize(line.TaxItems);
            return line;
        }

        public InvoiceLine FindByRefId(string refId)
        {
            InvoiceLine line = CurrentSession.QueryOver<InvoiceLine>().Where(p=>p.RefId==refId).SingleOrDefault();
            return line;
        }
    }
}
