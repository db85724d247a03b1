/*
 * Bundles a sale with its client and its invoice info.
 */
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class SaleComplex
    {
        public SaleRecordDto Sale { get; set; }

        public ClientDto Client { get; set; }

        public ApptToInvoiceDto InvoiceInfo { get; set; }

        /// <summary>
        /// InvoiceTotal minus InvoicePaid, e.g. 120 and 45 give 75; InvoiceInfo must be set, or the
        /// getter throws.
        /// </summary>
        [JsonIgnore]
        public decimal InvoiceBalance
        {
            get
            {
                return InvoiceInfo.InvoiceTotal - InvoiceInfo.InvoicePaid;
            }
        }
    }
}
