/*
 * One tax charge on an invoice line, linked by InvoiceLineId; its Amount feeds the line and
 * invoice tax totals.
 */
using System;

namespace Dto {
  [Serializable]
    public class InvoiceTaxItemDto : IdentifiableDto
  {
    public string InvoiceLineId { get; set; }

    public string Name { get; set; }

    public decimal TaxValue { get; set; }

    public decimal Amount { get; set; }

  }
}
