/*
 * Represents one invoice line whose amount is Unit × Qty, with tax items attached through AddTax
 * and summed by TaxAmout; it also carries product, vender, cost and return-source references.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RemoteDto
{
    [Serializable]
    public class InvoiceLineDto : IdentifiableDto
    {
        #region required
        public String InvoiceId { get; set; }
        public String RefId { get; set; }
        public String Name { get; set; }
        public String Description { get; set; }
        public int Qty { get; set; }
        public decimal Unit { get; set; }
        public IList<InvoiceTaxItemDto> TaxItems { set; get; }
        #endregion

        public string ProductId { get; set; }
        public string VenderId { get; set; }
        public decimal UnitCost { get; set; }
        public string ReturnFromInvoice { get; set; }
        public string ReturnFromInvoiceLine { get; set; }
        /// <summary>
        /// Number of the invoice named by ReturnFromInvoice.
        /// </summary>
        public int ReturnFromInvoiceNo { get; set; }

        /// <summary>
        /// Adds a tax of taxRate percent on this line's amount, rounded to cents.
        /// </summary>
        public void AddTax(string taxName, decimal taxRate)
        {
            if (TaxItems == null)
            {
                TaxItems = new List<InvoiceTaxItemDto>();
            }
            // The tax amount is fixed at call time from the current Amount, so changing Unit or
            // Qty later leaves it as it was; Unit 10, Qty 3 and rate 13 give 30 × 13 / 100 = 3.90.
            // Math.Round here rounds midpoints to even, so 0.125 becomes 0.12. The item takes this
            // line's Id and OwnerId but not its InvoiceId.
            TaxItems.Add(new InvoiceTaxItemDto { OwnerId = OwnerId, InvoiceLineId = Id, Name = taxName, TaxValue = taxRate, Amount = Math.Round(Amount * taxRate / 100, 2) });
        }

        #region non-json
        [JsonIgnore]
        public decimal Amount
        {
            get
            {
                return Unit * Qty;
            }
        }
        [JsonIgnore]
        public decimal TaxAmout
        {
            get
            {
                decimal amount = 0;
                if (TaxItems != null)
                {
                    foreach (InvoiceTaxItemDto tax in TaxItems)
                    {
                        amount += tax.Amount;
                    }
                }
                return amount;
            }
        }
        #endregion
    }
}
