/*
 * Holds an invoice header with its lines and derives the invoice amounts from them. Lines are
 * created lazily by addLine, which also stamps each line with this invoice's Id, so the Id should
 * be final before lines are added. SubTotal sums the line amounts, Total adds the line taxes, and
 * TaxAmount groups those taxes by name. Lookup and removal match lines by RefId.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RemoteDto
{
    [Serializable]
    public class InvoiceDto : TrackableDto
    {
        #region required
        public int InvoiceNo { get; set; }
        public String BillTo { get; set; }
        public ClientDto BillToClient { set; get; }
        public String ShipTo { get; set; }
        public ClientDto ShipToClient { set; get; }
        public String Remark { get; set; }
        public DateTime BillingDate { get; set; }
        public IList<InvoiceLineDto> Lines { get; set; }
        public Boolean IsValid { get; set; }
        public String Comments { set; get; }
        public String VenderId { set; get; }
        /// <summary>
        /// For a refund invoice, the Id and number of the invoice it refunds; unset otherwise.
        /// </summary>
        public String OriInvoice { get; set; }
        public int OriInvoiceNo { get; set; }
        #endregion

        #region non-json
        public void addLine(InvoiceLineDto line)
        {
            if (Lines == null)
            {
                Lines = new List<InvoiceLineDto>();
            }
            // The line keeps the Id as it is at this call; a later NewId on the invoice does not
            // reach lines already added.
            line.InvoiceId = Id;
            Lines.Add(line);
        }
        public void RemoveAllLine()
        {
            if (Lines != null)
            {
                Lines.Clear();
            }
        }
        public void RemoveLineByRefId(String refId)
        {
            if (Lines != null)
            {
                foreach (InvoiceLineDto line in Lines)
                {
                    // Every line's RefId must be non-null, since Equals is called on it. Only the
                    // first matching line is removed, and breaking right after Remove also stops
                    // the loop before its enumerator moves on over the changed list.
                    if (line.RefId.Equals(refId))
                    {
                        Lines.Remove(line);
                        break;
                    }
                }
            }
        }
        public Boolean HasItem(String refId)
        {
            if (Lines == null)
            {
                return false;
            }
            else
            {
                foreach (InvoiceLineDto line in Lines)
                {
                    // Same RefId match as RemoveLineByRefId: true at the first line whose RefId
                    // equals refId, false when none matches or there are no lines.
                    if (line.RefId.Equals(refId))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        [JsonIgnore]
        public decimal SubTotal
        {
            get
            {
                // Sums Unit × Qty over the lines; 0 when there are none.
                decimal total = 0;
                if (Lines != null)
                {
                    foreach (InvoiceLineDto line in Lines)
                    {
                        total += line.Amount;
                    }
                }
                return total;
            }
        }
        [JsonIgnore]
        public decimal Total
        {
            get
            {
                decimal taxTotal = 0;
                if (Lines != null)
                {
                    foreach (InvoiceLineDto line in Lines)
                    {
                        taxTotal += line.TaxAmout;
                    }
                }
                // One line of 2 × 10.00 with a 13% tax added through AddTax gives SubTotal 20.00,
                // taxes 2.60 and Total 22.60.
                return SubTotal + taxTotal;
            }
        }
        [JsonIgnore]
        public Dictionary<String, decimal> TaxAmount
        {
            get
            {
                Dictionary<String, decimal> amounts = new Dictionary<string, decimal>();

                if (Lines != null)
                {
                    foreach (InvoiceLineDto line in Lines)
                    {
                        if (line.TaxItems != null)
                        {
                            foreach (InvoiceTaxItemDto taxItem in line.TaxItems)
                            {
                                // Taxes of the same name on different lines are merged: lines
                                // taxed A 1.00 and A 0.50 give {A: 1.50}; a null tax name makes
                                // the dictionary throw.
                                if (amounts.ContainsKey(taxItem.Name))
                                {
                                    amounts[taxItem.Name] = amounts[taxItem.Name] + taxItem.Amount;
                                }
                                else
                                {
                                    amounts.Add(taxItem.Name, taxItem.Amount);
                                }
                            }
                        }
                    }
                }
                return amounts;
            }
        }
        #endregion
    }
}
