/*
 * Flat record of one payment: the amount and transaction details, alongside the numbers and names
 * of the invoice, the account, the vender and the customer.
 */
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class PaymentItem : TrackableDto
    {
        public string InvoiceId { get; set; }
        public int InvoiceNo { get; set; }

        public string AccountId { get; set; }
        public string AccountName { get; set; }
        public decimal Amount { get; set; }
        public string TransactionType { get; set; }
        public DateTime TransactionDate { get; set; }
        public string Note { get; set; }

        public string VenderId { get; set; }
        public string VenderName { get; set; }

        public int RecordNo { get; set; }

        /// <summary>
        /// The customer who paid; an empty CustId means the payment has no customer.
        /// </summary>
        public string CustId { get; set; }
        public int CustNo { get; set; }
        public string CustFirstName { get; set; }
        public string CustLastName { get; set; }
    }
}
