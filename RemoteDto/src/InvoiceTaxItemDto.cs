/*
 * One tax on an invoice line: TaxValue holds the rate in percent and Amount the money already
 * computed from it.
 */
using Common.Util;
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class InvoiceTaxItemDto : IdentifiableDto
    {
        #region required
        public String InvoiceId { get; set; }
        public String InvoiceLineId { get; set; }
        public String Name { get; set; }
        public decimal TaxValue { get; set; }
        public decimal Amount { get; set; }
        #endregion
    }
}
