/*
 * Queries invoices by id, by number or by billed client, and reads the highest invoice number in
 * use.
 */
using System;
using NHibernate.Transform;
using System.Collections.Generic;
using NHibernate;
using Dao.Generic;

// ReSharper disable once CheckNamespace
namespace Dao
{
    public class InvoiceDao : HibernateDao<Invoice, string>, IInvoiceDao
    {
        public int getLastNo()
        {
            // The aggregate yields one value. With no invoices it is null, and Convert.ToInt32
            // turns null into 0.
            IList<object> lists = QuerySingleColumn("select max(i.InvoiceNo) from Invoice i", null);
            return Convert.ToInt32(lists[0]);
        }

        public Invoice FindById(string id)
        {
            Invoice invoice = CurrentSession.QueryOver<Invoice>().Where(p=>p.Id==id).SingleOrDefault();
            return invoice;
        }

        public Invoice FindByNo(int invoiceNo)
        {
            // Returns null when no invoice has this number and throws if several share it.
            var inv = CurrentSession.QueryOver<Invoice>().Where(p => p.InvoiceNo == invoiceNo).SingleOrDefault();
            return inv;
        }

        public IList<Invoice> FindByClientId(string clientId)
        {
            IList<Invoice> list = CurrentSession.QueryOver<Invoice>().Where(p => p.BillTo == clientId).List();
            return list;
        }
    }
}
