/*
 * Formats a single sale line for display: product, optional info, quantity, unit price, per-tax
 * amounts and creation time. Subtotals are computed here as quantity times unit price, while the
 * total is taken from the transfer object as is. Display needs Account for the UTC time
 * conversion; the other members only need Data.
 */
using Common.Util;
using MySchedular.Util;
using RemoteDto;
using System;

namespace MySchedular.Models
{
    public class SaleRecordModel
    {
        public RemoteDto.SaleRecordDto Data { get; set; }

        public AccountDto Account { get; set; }

        public String SaleStr
        {
            get
            {
                string str = Data.ProductName;
                if (!string.IsNullOrEmpty(Data.ProductInfo))
                {
                    str = str + "\r\n" + Data.ProductInfo;
                }
                str = str + "\r\n" + AppResource.SchedulerResource.C_QTY + ": " + Data.Qty + "      " +  AppResource.SchedulerResource.Title_Sale_UnitPrice + ": " + Data.UnitPrice.ToCurrency();

                // All tax amounts go on one extra line, each as "name: amount " with a trailing
                // space; with no taxes, no line is added.
                if (Data.TaxItems != null && Data.TaxItems.Count > 0 )
                {
                    str = str + "\r\n";
                    foreach (var item in Data.TaxItems)
                    {
                        str = str + item.Display + ": " + item.Amount.ToCurrency() + " ";
                    }
                }

                return str;
            }
        }

        public String Display
        {
            get
            {
                string str = Data.ProductName + " " + Data.UnitPrice.ToCurrency() + " x " + Data.Qty.ToString();
                if (!string.IsNullOrEmpty(Data.ProductInfo))
                {
                    str = str + "\r\n" + Data.ProductInfo;
                }
                str = str + "\r\n" + Account.FromUtcToStr(Data.CreatedAt);
                return str;
            }
        }

        public String SaleLabel
        {
            get
            {
                // For example, a unit price of 2.50 and a quantity of 4 give a SubTotal of 10.00
                // in the label, beside whatever Total the record carries.
                return "[" + Data.RecordNo + "]" + Data.ProductName + " (" +  Data.UnitPrice.ToCurrency() + " x " + Data.Qty.ToString() + ") SubTotal:" + (Data.UnitPrice*Data.Qty).ToCurrency() + " Total:" + Data.Total.ToCurrency();
            }
        }

        public decimal SubTotal {
            get
            {
                return Data.Qty * Data.UnitPrice;
            }
        }
        /// <summary>
        /// Plain settable links, not derived from Data.
        /// </summary>
        public String InvoiceId { get; set; }
        public String InvoiceLineId { get; set; }
    }
}
