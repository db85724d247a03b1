using System;
using System.Collections.Generic;

namespace RemoteDto
{
    /// <summary>
    /// An invoice bundled with its parties, sale records, vender, provider and paid amount.
    /// </summary>
    [Serializable]
    public class ComplexInvoice
    {
        public static implicit operator Dto.ComplexInvoice(ComplexInvoice item)
        {
            return DtoConvert.Copy<Dto.ComplexInvoice>(item);
        }

        #region required
        public InvoiceDto Invoice { get; set; }
        public ClientDto ShipTo { get; set; }
        public ClientDto BillTo { get; set; }
        public IList<SaleRecordDto> SaleRecords { get; set; }
        public VenderCfgDto Vender { get; set; }
        public ResourceInfoDto Provider { get; set; }
        public decimal Paid { get; set; }
        #endregion

        /// <summary>
        /// The lines being put on the invoice while it is built, each wrapping an invoice line.
        /// </summary>
        public IList<InvoiceLineModel> Lines { get; set; }
    }
}
