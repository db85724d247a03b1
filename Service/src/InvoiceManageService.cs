/*
 * Builds one SQL text from baseQry, an optional filter on the summed total and paid columns, and
 * optional billing-date bounds. It runs that text through invoiceDao.QueryList with named
 * parameters and maps each returned object row into an InvoiceItem by column position. The four
 * list methods differ only in the condition they pass to getItems, while getItemByInvoiceId adds
 * its own where clause. baseQry and QryToItems must stay in step, since adding or moving a
 * selected column shifts every index after it.
 */
using System;
using System.Collections.Generic;
using Dao;
using Dto;

namespace Service
{
    /// <summary>
    /// Lists invoices with their total and paid sums, read from the INVOICE_TOTAL and
    /// INVOICE_PAID views as BillingService does; Balance is Total minus Paid.
    /// </summary>
    public class InvoiceManageService : BaseService, IInvoiceManageService
    {
        /// <summary>
        /// Must be set before any query method runs, since every query goes through its QueryList.
        /// </summary>
        public IInvoiceDao invoiceDao { get; set; }

        public IList<InvoiceItem> getAllInvoiceItem(DateTime? startDate, DateTime? endDate)
        {
            // A null condition adds no sum filter, so invoices of every payment state within the
            // dates are listed.
            return getItems(null, startDate, endDate);
        }

        /// <summary>
        /// Nothing left to pay: the paid sum reaches the total.
        /// </summary>
        public IList<InvoiceItem> getPaidItem(DateTime? startDate, DateTime? endDate)
        {
            // With coalesce, an invoice missing from both views reads as 0 >= 0 and is listed
            // here.
            return getItems("coalesce(ip.Paid, 0) >= coalesce(it.Total, 0)", startDate, endDate);
        }

        /// <summary>
        /// No payment at all.
        /// </summary>
        public IList<InvoiceItem> getUnPaidItem(DateTime? startDate, DateTime? endDate)
        {
            // A part payment keeps an invoice out: total 100 with 40 paid appears in neither this
            // list nor getPaidItem.
            return getItems("coalesce(ip.Paid, 0) = 0", startDate, endDate);
        }

        /// <summary>
        /// Still something to pay, the exact complement of getPaidItem for the same dates: total
        /// 100 with 40 paid is listed here with a Balance of 60.
        /// </summary>
        public IList<InvoiceItem> getItemWithBalance(DateTime? startDate, DateTime? endDate)
        {
            return getItems("coalesce(ip.Paid, 0) < coalesce(it.Total, 0)", startDate, endDate);
        }

        public InvoiceItem getItemByInvoiceId(string invoiceId)
        {
            // baseQry ends in a space, so the where clause joins cleanly; no date or sum filter
            // applies here.
            string qry = baseQry + "where i.Id = :invoiceId";
            Dictionary<string, object> paras = new Dictionary<string, object>();
            paras.Add("invoiceId", invoiceId);
            IList<InvoiceItem> items = QryToItems(invoiceDao.QueryList(qry, paras));
            // An unknown id yields null rather than a fault.
            if (items.Count == 0) return null;
            return items[0];
        }

        /// <summary>
        /// Dates are inclusive whole days on the billing date, as in BillingService.
        /// </summary>
        private IList<InvoiceItem> getItems(string condition, DateTime? startDate, DateTime? endDate)
        {
            // The always-true "1=1" lets every optional filter below begin with "and", whether or
            // not another filter came before it.
            string qry = baseQry + "where 1=1 ";
            if (condition != null)
            {
                // The condition goes into the SQL text as written, so it may use the it and ip
                // aliases from baseQry; only the dates travel as parameters.
                qry += "and " + condition + " ";
            }
            if (startDate.HasValue)
            {
                qry += "and i.BillingDate >= :startDate ";
            }
            if (endDate.HasValue)
            {
                // The end bound is exclusive and is paired with the next day's midnight below,
                // which makes the end day whole.
                qry += "and i.BillingDate < :endDate ";
            }
            qry += "order by i.InvoiceNo";

            // Each parameter is added under the same HasValue test as its placeholder above, so
            // the text and the dictionary always name the same parameters.
            var paras = new Dictionary<string, object>();
            if (startDate.HasValue)
            {
                // Dropping the time of day makes the start day whole: a start at 15:30 still takes
                // invoices billed at 08:00 that day.
                paras.Add("startDate", startDate.Value.Date);
            }
            if (endDate.HasValue)
            {
                // An end at 15:30 becomes midnight at the start of the next day, so invoices
                // billed at any hour of the end day are included.
                paras.Add("endDate", endDate.Value.Date.AddDays(1));
            }
            return QryToItems(invoiceDao.QueryList(qry, paras));
        }

        /// <summary>
        /// Indexes follow the column order of baseQry.
        /// </summary>
        private IList<InvoiceItem> QryToItems(IList<object[]> qry)
        {
            IList<InvoiceItem> items = new List<InvoiceItem>();
            foreach (object[] row in qry)
            {
                InvoiceItem item = new InvoiceItem();
                // "as string" turns a null column into null instead of failing.
                item.Id = row[0] as string;
                item.InvoiceNo = Convert.ToInt32(row[1]);
                item.BillTo = row[2] as string;
                item.BillToName = clientName(row[3], row[4], row[5]);
                item.ShipTo = row[6] as string;
                item.ShipToName = clientName(row[7], row[8], row[9]);
                item.Remark = row[10] as string;
                // A null billing date leaves the property at its default value.
                if (row[11] != null)
                    item.BillingDate = (DateTime)row[11];
                // Only a non-null value above zero counts as valid, so 0 and null both read as not
                // valid.
                item.IsValid = row[12] != null && Convert.ToInt32(row[12]) > 0;
                item.Comments = row[13] as string;
                // Missing view rows read as 0.
                item.Total = Convert.ToDecimal(row[14]);
                item.Paid = Convert.ToDecimal(row[15]);
                // Total 120 with 50 paid gives 70; an overpaid invoice gets a negative balance.
                item.Balance = item.Total - item.Paid;
                items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// "Last, First (PatientNo)" as in BillingService; null when no client was joined.
        /// </summary>
        private string clientName(object lastName, object firstName, object patientNo)
        {
            // When at least one part is present, each missing part becomes empty text: last name
            // "L", no first name and number 7 give "L,  (7)".
            if (lastName == null && firstName == null && patientNo == null) return null;
            return (lastName as string) + ", " + firstName + " (" + patientNo + ")";
        }

        /// <summary>
        /// The client columns are aliased, since both client joins have the same column names.
        /// </summary>
        private string baseQry = "select "
                                + "i.Id as InvoiceId, "
                                + "i.InvoiceNo, "
                                + "i.BillTo, "
                                + "b.LastName as BillToLastName, "
                                + "b.FirstName as BillToFirstName, "
                                + "b.PatientNo as BillToPatientNo, "
                                + "i.ShipTo, "
                                + "s.LastName as ShipToLastName, "
                                + "s.FirstName as ShipToFirstName, "
                                + "s.PatientNo as ShipToPatientNo, "
                                + "i.Remark, "
                                + "i.BillingDate, "
                                + "i.IsValid, "
                                + "i.Comments, "
                                + "it.Total as InvoiceTotal, "
                                + "ip.Paid as InvoicePaid "
                                + "from Invoice i "
                                + "left join Client b on b.Id = i.BillTo "
                                + "left join Client s on s.Id = i.ShipTo "
                                + "left join Invoice_Total it on it.Id = i.Id "
                                + "left join Invoice_Paid ip on ip.Id = i.Id ";
    }
}
