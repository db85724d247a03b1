/*
 * Holds one sale line: product, quantity, unit price and cost, seller, commission, a stored total
 * and a list of tax items. AddTax computes tax items from the current price and quantity and
 * appends them, while HasTax and TaxAmount read that list. The JsonIgnore properties build a
 * subtotal and text labels from the stored fields.
 */
using Common.Util;
using Newtonsoft.Json;
using AppResource;
using System;
using System.Collections.Generic;

namespace RemoteDto
{
    [Serializable]
    public class SaleRecordDto : TrackableDto
    {
        public int RecordNo { get; set; }

        public string ProductId { get; set; }

        public string ProductName { get; set; }

        public string ProductInfo { get; set; }

        public string ClientId { get; set; }//who bought

        public string OrderId { get; set; }

        public decimal UnitPrice { get; set; }
        
        public decimal UnitCost { get; set; }

        public int Qty { get; set; }

        
        public string SoldBy { get; set; }//who sold

        public decimal Commission { get; set; }

        public string VenderId { get; set; }

        public decimal Total { get; set; }

        public IList<SaleRecordTaxItemDto> TaxItems { get; set; }


        /// <summary>
        /// Qty times UnitPrice, with no taxes; e.g. 3 at 4.50 gives 13.50.
        /// </summary>
        [JsonIgnore]
        public decimal SubTotal
        {
            get {
                return Qty * UnitPrice;

            }
        }

        /// <summary>
        /// Product name, then ProductInfo if present, then a line with quantity and unit price,
        /// then every tax item on one more line, each as its Display text and amount.
        /// </summary>
        [JsonIgnore]
        public string SaleStr {
            get
            {
                
                string saleLabel = ProductName;
                if (!string.IsNullOrEmpty(ProductInfo))
                {
                    saleLabel = saleLabel + "\r\n" + ProductInfo;
                }

                saleLabel = saleLabel + "\r\n" +  SchedulerResource.C_QTY + ": " + Qty.ToString() + "      " + SchedulerResource.Title_Sale_UnitPrice+": "+ StrUtil.ToCurrency(UnitPrice);

                if(TaxItems != null && TaxItems.Count > 0)
                {
                    saleLabel += "\r\n";
                    foreach (var ti in TaxItems)
                    {
                        saleLabel += ti.Display + ": " + StrUtil.ToCurrency(ti.Amount)+" ";
                    }
                }
                
                return saleLabel;
            }
        }

        /// <summary>
        /// Creates the list on first use and adds a new item on every call, even for a name already
        /// present. The item takes this record's OwnerId and Id as they are at the time of the
        /// call. Amount is the tax on the whole line, rounded to 2 places with the to-even rule
        /// that decimal Math.Round uses by default: UnitPrice 9.99, rate 13 and Qty 3 give 3.8961,
        /// stored as 3.90.
        /// </summary>
        public void AddTax(string taxName,decimal taxRate)
        {
            if(TaxItems == null)
            {
                TaxItems = new List<SaleRecordTaxItemDto>();
            }
            var taxItem = new SaleRecordTaxItemDto { OwnerId= OwnerId, SaleRecordId = Id,Name = taxName,TaxValue = taxRate, Amount = Math.Round(UnitPrice * taxRate/100 * Qty, 2)};
            TaxItems.Add(taxItem);
        }

        /// <summary>
        /// Matches tax item names exactly and case-sensitively; false when there is no list.
        /// </summary>
        public bool HasTax(string taxName)
        {
            if(TaxItems == null)
            {
                return false;
            }
            foreach(var t in TaxItems)
            {
                if(t.Name.Equals(taxName))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sums the Amounts stored by AddTax, which are not recomputed when UnitPrice or Qty change
        /// later; zero when there is no list.
        /// </summary>
        [JsonIgnore]
        public decimal TaxAmount
        {
            get
            {
                decimal total;
                total = 0;
                if(TaxItems!=null)
                {
                    foreach(var ti in TaxItems)
                    {
                        total = total+ ti.Amount;
                    }
                }
                return total;
            }

        }

        [JsonIgnore]
        public string Display
        {
            get
            {
                string tLabel = ProductName + " " + StrUtil.ToCurrency(UnitPrice) + " x " + Qty.ToString();
                
                if (!string.IsNullOrEmpty(ProductInfo))
                {
                    tLabel = tLabel + "\r\n" + ProductInfo;
                }

                return tLabel;



            }
        }

        /// <summary>
        /// The subtotal here is recomputed from UnitPrice and Qty, while Total is the stored field
        /// and is not derived in this class.
        /// </summary>
        [JsonIgnore]
        public string SaleLabel
        {
            get {
                
                return "[" + RecordNo + "]" + ProductName + " (" + StrUtil.ToCurrency(UnitPrice) + " x " + Qty.ToString()+") SubTotal:" + StrUtil.ToCurrency(UnitPrice * Qty)+ " Total:"+ StrUtil.ToCurrency(Total) ;
            }
        }
    }

    
}
