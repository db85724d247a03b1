using System;

namespace RemoteDto
{
    /// <summary>
    /// An invoice found by a search, with the customer's name.
    /// </summary>
    [Serializable]
    public class InvoiceSearchItem : IdentifiableDto
    {
        public int InvoiceNo {get;set;}
        public string FirstName {get;set;}
        public string LastName {get;set;}
        public decimal Total {get;set;}
        public DateTime BillingDate {get;set;}
    }
}
