/*
 * Groups an invoice with its bill-to and ship-to clients, vender and amount paid, converts
 * implicitly to Dto.ComplexInvoice through DtoConvert.Copy, and derives the outstanding balance.
 */
using System;
using Newtonsoft.Json;

namespace RemoteDto
{
    [Serializable]
    public class InvoiceComplex
    {
        public static implicit operator Dto.ComplexInvoice(InvoiceComplex item)
        {
            return DtoConvert.Copy<Dto.ComplexInvoice>(item);
        }

        #region required
        public InvoiceDto Invoice { get; set; }
        public ClientDto BillTo { get; set; }
        public ClientDto ShipTo { get; set; }
        public Decimal Paid { set; get; }
        public VenderCfgDto Vender { set; get; }
        #endregion

        #region non-json
        [JsonIgnore]
        public decimal InvoiceBalance
        {
            get
            {
                // Uses Invoice.Total, which includes line taxes, so Invoice must be set.
                return Invoice.Total - Paid;
            }
        }
        #endregion
    }
}
