/*
 * Bundles one invoice with its ship-to and bill-to clients, sale records, vendor, provider and
 * paid amount, so they move together as one serializable object.
 */
using System;
using System.Collections.Generic;

namespace Dto {
  /// <summary>
  /// Total thing about 发票
  /// </summary>
  [Serializable]
  public class ComplexInvoice
  {
    public InvoiceDto Invoice { get; set; }

    public ClientDto ShipTo { get; set; }

    public ClientDto BillTo { get; set; }

    public IList<SaleRecordDto> SaleRecords { get; set; }

    public VenderCfgDto Vender { get; set; }

		public ResourceInfoDto Provider { get; set; }

    public decimal Paid { get; set; }
  }
}
