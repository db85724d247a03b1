/*
 * Builds accounts-receivable and referral report figures by running SQL aggregates through the
 * injected invoice DAO. Each method takes an inclusive day range, turns it into a half-open
 * CreatedAt window on whole days, and folds the returned rows into a label-to-value collection.
 * invoiceDao must be set before any method is called.
 */
using System;
using Dao;
using System.Collections.Generic;
using AppResource;
using Dto;
using Common;
using Common.Util;
using System.Linq;
using DDay.iCal.Serialization.iCalendar;

namespace Service {
    public class ReportService : IReportService
	{
        // injector
        private IInvoiceDao ao;
        /// <summary>
        /// Setter used for injection; every query below goes through this DAO.
        /// </summary>
        public IInvoiceDao invoiceDao { get { return ao; } set { ao = value; } }

        public Dictionary<string, decimal> getDataForARSumReport(DateTime startDate, DateTime endDate)
        {
            // Four aggregates joined by union each yield a label and an amount: invoice subtotal,
            // one row per tax item name, invoice total and amount paid, all for invoices created
            // in the window.
            string sql = "select 'InvoiceSubTotal', sum(ilsv.subtotal) as amount " +
                "from invoice_line_sum_view ilsv" +
                " left join invoice i on i.id = ilsv.invoiceid" +
                " where i.CreatedAt >= :startDate and i.CreatedAt < :endDate " +
                " union " +
                "select iti.name, sum(iti.amount) as amount " +
                "from invoicetaxitem iti" +
                " left join invoiceline il on il.id = iti.invoicelineid" +
                " left join invoice i on i.id = il.invoiceid" +
                " where i.CreatedAt >= :startDate and i.CreatedAt < :endDate" +
                " group by iti.name" +
                " union " +
                "select 'InvoiceTotal', sum(it.total) as amount " +
                "from invoice_total it" +
                " left join invoice i on i.id = it.id" +
                " where i.CreatedAt >= :startDate and i.CreatedAt < :endDate " +
                " union " +
                "select 'InvoicePaid', sum(ip.paid) as amount " +
                "from invoice_paid ip" +
                " left join invoice i on i.id = ip.id" +
                " where i.CreatedAt >= :startDate and i.CreatedAt < :endDate ";
            var param = new Dictionary<string, object>();
            param.Add("startDate", startDate.Date);
            // The end date is made inclusive by moving one day past it: 1 Mar to 31 Mar queries
            // CreatedAt from 1 Mar 00:00 up to but not including 1 Apr 00:00.
            param.Add("endDate", endDate.Date.AddDays(1));
            var items = new Dictionary<string, decimal>();
            var results = invoiceDao.QueryList(sql, param);
            foreach (var result in results) {
                // The first column is the key and the second the amount; Dictionary.Add throws if
                // two rows share a label, for instance a tax item named like one of the fixed
                // labels.
                items.Add(result[0] as string, Convert.ToDecimal(result[1]));
            }
            return items;
        }

        public Dictionary<string, decimal> getPaySumsForARSumReport(DateTime startDate, DateTime endDate)
        {
            // Sums payment amounts per transaction type, treating a null amount as zero, for
            // payments on invoices created in the window.
            string sql = "select p.transactiontype, Sum( COALESCE (p.amount,0)) as amount " +
                "from Payment p left join invoice i on p.invoiceid = i.id" +
                " where i.CreatedAt >= :startDate and i.CreatedAt < :endDate " +
                "group by p.transactiontype ";
            var param = new Dictionary<string, object>();
            param.Add("startDate", startDate.Date);
            param.Add("endDate", endDate.Date.AddDays(1));
            var items = new Dictionary<string, decimal>();
            var results = invoiceDao.QueryList(sql, param);
            foreach (var result in results) {
                items.Add(result[0] as string, Convert.ToDecimal(result[1]));
            }
            return items;
        }

        public IList<KVIntReportItem> getDataForCustReferral(DateTime startDate, DateTime endDate)
        {
            // Counts clients per referral source created in the window; a null referredby is
            // reported under the empty string.
            string sql = "select COALESCE(c.referredby,''), count(COALESCE(c.referredby,'')) from Client c where c.CreatedAt >= :startDate and c.CreatedAt < :endDate group by c.referredby ";
            var param = new Dictionary<string, object>();
            param.Add("startDate", startDate.Date);
            param.Add("endDate", endDate.Date.AddDays(1));
            var items = new List<KVIntReportItem>();
            var results = invoiceDao.QueryList(sql, param);
            foreach (var result in results) {
                // Convert.ToInt16 throws OverflowException for a count above 32767.
                items.Add(new KVIntReportItem{Key=result[0] as string, Value=(int)Convert.ToInt16(result[1])});
            }
            return items;
        }
    }
}
