/*
 * Links an appointment to its sale record and invoice, carrying the invoice number and the
 * invoice's total and paid amounts.
 */
using Common.Util;
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class ApptToInvoiceDto : IdentifiableDto
    {
        #region required
        public String ApptId { get; set; }
        public String SaleRecordId { get; set; }
        public String InvoiceId { get; set; }
        public int InvoiceNo { get; set; }
        public decimal InvoiceTotal { get; set; }
        public decimal InvoicePaid { get; set; }
        #endregion
        #region non-json
        [JsonIgnore]
        public decimal Balance
        {
            get
            {
                // Negative when more has been paid than billed: total 50 with 60 paid gives -10.
                return InvoiceTotal - InvoicePaid;
            }
        }    
        #endregion
    }
}
