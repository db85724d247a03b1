/*
 * Flattened invoice row for lists: number, bill-to and ship-to ids and names, date, validity,
 * comments and vender. Total, Paid and Balance are stored as plain values rather than computed, so
 * keeping them consistent is up to whoever fills them.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class InvoiceItem : IdentifiableDto
    {
        #region required
        public int InvoiceNo { get; set; }
        public String BillToName { get; set; }
        public String BillTo { get; set; }
        public String ShipTo { get; set; }
        public String ShipToName { get; set; }
        public String Remark { get; set; }
        public DateTime BillingDate { get; set; }
        public Boolean IsValid { get; set; }
        public String Comments { set; get; }
        public decimal Total { set; get; }
        public decimal Paid { set; get; }
        public decimal Balance { set; get; }
        public String VenderId { set;get; }
        public String VenderName { set; get; }
        #endregion

        /// <summary>
        /// The billed customer's number and name parts, shown beside BillTo.
        /// </summary>
        public int CustNo { get; set; }
        public String CustFirstName { get; set; }
        public String CustLastName { get; set; }
    }
}
