/*
 * Serializable record of one billing transaction, carrying invoice and payment identifiers, the
 * TranMethod, the amount, and the credit balance before and after.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class AccountBillingDto : TrackableDto
    {
        public int RecordNo {get;set;}
        public string Description {get;set;}
        public string InvoiceId {get;set;}
        public string PaymentId {get;set;}
        public string TranMethod {get;set;}
        public decimal Amount{get;set;}
        public decimal CreditBefore{get;set;}
        public decimal CreditAfter{get;set;}
    }
}
