/*
 * One tax charge on a sale record, linked by SaleRecordId and filled in by SaleRecordDto.AddTax.
 */
using System;

namespace Dto {
  [Serializable]
    public class SaleRecordTaxItemDto : IdentifiableDto
  {
    public string SaleRecordId { get; set; }

    public string Name { get; set; }

    public decimal TaxValue { get; set; }

    public decimal Amount { get; set; }

  }
}
