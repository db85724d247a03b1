/*
 * Queries SaleRecord by order, invoice and product, and reads the highest RecordNo. Each finder
 * force-loads TaxItems so the records can be used after their session closes.
 */
using System;
using Dao.Generic;
using System.Collections.Generic;
using NHibernate.Criterion;
using System.Linq;
using NHibernate;
namespace Dao
{
	public class SaleRecordDao : HibernateDao<SaleRecord, string>, ISaleRecordDao
	{
		#region ISaleRecordDao Members


		/// <summary>
		/// Returns null when no record has this OrderId; SingleOrDefault throws when several do.
		/// </summary>
		public SaleRecord FindByOrderItemId(string orderId)
		{
		    SaleRecord saleRecord = CurrentSession.QueryOver<SaleRecord>()
		        .Where(p => p.OrderId == orderId)
		        .SingleOrDefault()
		        ;
		    if (saleRecord != null) NHibernate.NHibernateUtil.Initialize(saleRecord.TaxItems);

		    return saleRecord;
		}

        public IList<SaleRecord> FindByInvoiceId(string invoiceId)
        {
            // A theta-style join: it selects the records that any InvoiceLine of this invoice
            // references through RefId.
            IQuery query = CurrentSession.CreateQuery("select sr from SaleRecord sr, InvoiceLine il where il.RefId = sr.Id and il.InvoiceId = :invoiceId");
            query.SetParameter("invoiceId", invoiceId);

            var list = query.List<SaleRecord>();
            if (list != null)
            {
                // Each record's TaxItems is loaded in turn, one collection at a time.
                foreach (SaleRecord saleRecord in list)
                    NHibernate.NHibernateUtil.Initialize(saleRecord.TaxItems);
            }
            return list;

        }

        public int getLastNo()
        {
            IList<object> result = QuerySingleColumn("select max(s.RecordNo) from SaleRecord s", null);
            // On an empty table max is null, and Convert.ToInt32 turns null into 0. With RecordNo
            // values 1 to 5 present, it returns 5.
            return Convert.ToInt32(result[0]);
        }




        public IList<SaleRecord> FindByProductId(string prodId)
        {

            IList<SaleRecord> list = CurrentSession.QueryOver<SaleRecord>()
                .Where(p=>p.ProductId == prodId)
                .List();


            if (list != null)
            {
                foreach (SaleRecord saleRecord in list)
                    NHibernate.NHibernateUtil.Initialize(saleRecord.TaxItems);
            }

            return list;

        }

        #endregion
	}
}
