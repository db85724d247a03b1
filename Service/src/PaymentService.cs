/*
 * Records payments against invoices, searches them, and maintains the list of payment methods.
 * PayInvoice checks the amount, that the invoice exists, and the remaining balance against the
 * paid total read from invoice_paid. For the in-store type it then debits credit, and finally
 * writes the row through makePayment. search builds SQL from optional filters and maps each
 * positional row to a PaymentItem through RowToObj, whose indexes follow baseQry's column order.
 * updatePaymentMethods replaces every stored method with the given list.
 */
using Dao;
using Dao.Generic;
using Dto;
using Common.Util;
using System;
using System.Collections.Generic;
using System.Linq;


namespace Service
{
    public class PaymentService : IPaymentService
    {
        public IPaymentDao paymentDao { get; set; }
        public IInvoiceService invoiceService { get; set; }
        public IApptService apptService { get; set; }
        public IPaymentMethodDao pMethodDao { get; set; }
        public InStoreCreditService creditService { get; set; }

        // The in-store method (upgrade step 2.1.8): it pays from the customer's in-store credit.
        private const string InStore = "INSTORE";

        public PaymentDto findById(string id)
        {
            Payment p = paymentDao.Get(id);
            if (p == null) return null;
            return p.TranslateTo<PaymentDto>();
        }
        public List<PaymentDto> findByInvoiceId(string id)
        {
            List<PaymentDto> result = new List<PaymentDto>();
            IList<Payment> list = paymentDao.FindByInvoiceId(id);
            if (list != null)
            {
                foreach (Payment p in list)
                {
                    result.Add(p.TranslateTo<PaymentDto>());
                }
            }
            return result;
        }

        /// <summary>
        /// Reads the paid total for the invoice from invoice_paid; when there is no row it returns
        /// 0, so an invoice with no payments counts as nothing paid.
        /// </summary>
        public decimal getInvoicePaymentSum(string invoiceId)
        {
            string qry = "select paid from invoice_paid where id = :invoiceId";
            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("invoiceId", invoiceId);
            IList<object> obj = paymentDao.QuerySingleColumn(qry, parms);
            if (obj == null || obj.Count == 0) return 0;
            return Convert.ToDecimal(obj[0]);
        }
        
        /// <summary>
        /// Writes the payment row with no checks and returns the id from Save; PayInvoice is the
        /// path that validates first.
        /// </summary>
        public String makePayment(String clientId,   String invoiceId, decimal amount, 
                String transactionType, DateTime transactionDate, String note, String op)
        {
            Payment o = new Payment();
            o.AccountId = clientId;
            o.Amount = amount;
            o.CreatedAt = DateTime.Now;
            o.CreatedBy = op;
            o.InvoiceId = invoiceId;
            o.Note = note;
            o.TransactionType = transactionType;
            o.TransactionDate = transactionDate;
            return paymentDao.Save(o);
        }

        /// <summary>
        /// Only zero is rejected here; a negative amount makes paid + amount smaller and so passes
        /// the limit check.
        /// </summary>
        public String PayInvoice(String invoiceId, String accountId, decimal amount, String paymentType,
                DateTime paymentDate, String paymentNote, String op)
        {
            if (amount == 0) throw new Exception(AppResource.SchedulerResource.ErrMsg_Payment_Zero);
            InvoiceDto invDto = invoiceService.findByInvoiceId(invoiceId);
            if (invDto == null) throw new Exception(AppResource.SchedulerResource.ErrMsg_Payment_InvoiceExist + " [" + invoiceId + "]");
            decimal paid = getInvoicePaymentSum(invoiceId);
            // Example: Total 100, paid 60, amount 50 gives 100 < 110 and throws, showing the
            // remaining 40 as currency in the current culture; an amount of 40 passes because 100
            // < 100 is false.
            if (invDto.Total < paid + amount) throw new Exception(AppResource.SchedulerResource.ErrMsg_Payment_PayingMuchMax + "["+ String.Format("{0:C}",(invDto.Total - paid)) + "]");
            // Paid in-store, the amount is debited from the credit, which refuses one above it.
            if (InStore.Equals(paymentType)) creditService.Charge(accountId, -amount, paymentType, paymentNote, null, op);
            // Runs after the credit charge, so if Charge throws, no payment row is written.
            return makePayment(accountId, invoiceId, amount, paymentType, paymentDate, paymentNote, op);
        }
        /// <summary>
        /// startDate counts from midnight of its day. endDate is moved to midnight of the next day
        /// and compared with &lt;, so the whole end day is included. Names and patient numbers
        /// match case-insensitively: both sides are uppercased and wrapped in %. The name or id
        /// conditions are ORed inside parentheses and ANDed with the date filters. The query text
        /// and parms are built under the same conditions and must stay in step.
        /// </summary>
        public IList<PaymentItem> search(DateTime? startDate, DateTime? endDate, string customerName, string customerId, string op)
        {
            // where 1=1 lets every optional filter start with and.
            string qry = baseQry + "where 1=1 ";
            if (startDate.HasValue)
            {
                qry += "and p.TransactionDate >= :startDate ";
            }
            if (endDate.HasValue)
            {
                qry += "and p.TransactionDate < :endDate ";
            }
            if (!String.IsNullOrEmpty(customerName) || !String.IsNullOrEmpty(customerId))
            {
                qry += "and ( ";
                if (!String.IsNullOrEmpty(customerName))
                {
                    qry += "UPPER(c.FirstName) Like :firstName or UPPER(c.LastName) like :lastName ";
                    if (!String.IsNullOrEmpty(customerId)) qry += "or ";
                }
                if (!String.IsNullOrEmpty(customerId)) qry += "UPPER(c.PatientNo) like :patientNo ";
                qry += ") ";
            }
            qry += "Order By p.TransactionDate ";
            Dictionary<string ,object> parms = new Dictionary<string ,object>();
            if (startDate.HasValue)
            {
                parms.Add("startDate", startDate.Value.Date);
            }
            if (endDate.HasValue)
            {
                parms.Add("endDate", endDate.Value.Date.AddDays(1));
            }
            if (!String.IsNullOrEmpty(customerName))
            {
                parms.Add("firstName", "%" + customerName.ToUpper() + "%");
                parms.Add("lastName", "%" + customerName.ToUpper() + "%");
            }
            if (!String.IsNullOrEmpty(customerId))
            {
                parms.Add("patientNo", "%" + customerId.ToUpper() + "%");
            }
            return QryToItems(paymentDao.QueryList(qry, parms));
        }
        IList<PaymentItem> QryToItems(IList<object[]> qry)
        {
            IList<PaymentItem> result = new List<PaymentItem>();
            foreach(object[] row in qry){
                result.Add(RowToObj(row));
            }
            return result;
        }
        /// <summary>
        /// Column order fixes the indexes that RowToObj reads. The left joins keep payments with no
        /// invoice or client, whose columns then come back null.
        /// </summary>
        string baseQry = "select " + 
            "p.id, i.id as InvoiceId, i.invoiceno, p.accountid, c.firstname,c.lastname,c.patientno, p.amount, p.transactiontype, p.transactiondate, " +
            "p.createdat, p.createdby, p.updatedat, p.updatedby, p.Note " +
            "from Payment p " +
            "left join Invoice i on p.invoiceid = i.id " +
            "left join Client c on c.id = p.accountid ";
        /// <summary>
        /// Convert.ToInt32 turns a null invoice number into 0. Missing client columns give an
        /// AccountName such as ", ( )". TransactionDate and CreatedAt are cast directly, so these
        /// two columns must be non-null.
        /// </summary>
        PaymentItem RowToObj(object[] row)
        {
            PaymentItem item = new PaymentItem();
            item.Id = row[0] as String;
            item.InvoiceId = row[1] as String;
            item.InvoiceNo = Convert.ToInt32(row[2]);
            item.AccountId = row[3] as String;
            // Produces "LastName, FirstName (PatientNo)" from columns 5, 4 and 6.
            item.AccountName = (row[5] as String) + ", " + row[4] + " (" + row[6] + ")";
            item.Amount = Convert.ToDecimal(row[7]);
            item.TransactionType = row[8] as String;
            item.TransactionDate = (DateTime)row[9];
            item.CreatedAt = ((DateTime)row[10]);
            item.CreatedBy = (row[11] as String);
            item.UpdatedAt = (DateTime?)(row[12]);
            item.UpdatedBy = (row[13] as String);
            item.Note = (row[14] as String);
            return item;
        }

        /// <summary>
        /// Only TransactionType and Note are changed; the amount, invoice and account stay as
        /// stored, and p is recorded as UpdatedBy.
        /// </summary>
        public void updatePayment(PaymentDto paymentDto, string p)
        {
            Payment st = paymentDao.Get(paymentDto.Id);
            if(st == null) throw new Exception("Payment record not found.");
            st.TransactionType = paymentDto.TransactionType;
            st.Note = paymentDto.Note;
            st.UpdatedAt = DateTime.Now;
            st.UpdatedBy = p;
            paymentDao.Update(st);
        }
        public IList<PaymentMethodDto> getAllPaymentMethods()
        {
            List<PaymentMethodDto> list = new List<PaymentMethodDto>();
            IList<PaymentMethod> ml = pMethodDao.List();
            if (ml != null)
            {
                foreach(PaymentMethod st in ml) list.Add(st.TranslateTo<PaymentMethodDto>());
                // PAYMENTMETHOD keeps no association: the in-store method is the one tied to credit.
                foreach (PaymentMethodDto m in list.Where(p => InStore.Equals(p.Name))) m.AssoTo = Common.InStoreType.Credit.ToString();
            }
            return list;
        }             

        /// <summary>
        /// Every name is checked before the delete, so a missing name throws while the old methods
        /// are still stored. All rows are then deleted and new ones saved, so old method ids are
        /// not kept. Only Name, Label, IsEnabled, DoReceive and BkColor are stored; AssoTo is
        /// rebuilt when the methods are read.
        /// </summary>
        [UnitOfWork]
        public void updatePaymentMethods(IList<PaymentMethodDto> data, string op)
        {
            foreach (PaymentMethodDto p in data)
            {
                if (String.IsNullOrEmpty(p.Name)) throw new Exception(AppResource.SchedulerResource.Err_Name_Is_Missing);
            }
            string qry = "Delete from PaymentMethod ";
            pMethodDao.RunQueryWithTrans(qry);

            foreach (PaymentMethodDto p in data)
            {
                PaymentMethod pm = new PaymentMethod();
                pm.Name = p.Name;
                pm.Label = p.Label;
                pm.IsEnabled = p.IsEnabled;
                pm.DoReceive = p.DoReceive;
                pm.BkColor = p.BkColor;
                pMethodDao.Save(pm);
            }
        }

    }
}
