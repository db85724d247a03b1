/*
 * One product line on an inventory bill. Its computed properties chain from unit price to line
 * subtotal, and each step passes through AppUtil.decimalToCurrency before the next step uses it.
 */
using System;
using Common.Util;

namespace Dto {
    [Serializable]
    public class InventoryTransactionItemDto : IdentifiableDto {

        public string ParentId { get; set; }

        public string ProdId { get; set; }

        public string ProdName { get; set; }

        public string ProdCode { get; set; }

        public string Barcode { get; set; }

        public decimal Quantity { get; set; }

        public string Unit { get; set; }

        public decimal UnitPrice { get; set; }

        public decimal Discount { get; set; }

        public decimal TaxRate { get; set; }

        public decimal OtherCharge { get; set; }

        public string Remark { get; set; }

        /// <summary>
        /// Discount and TaxRate are percentages. For example, UnitPrice 50 with Discount 10 gives
        /// 45, TaxRate 20 gives Tax 9 and AfterTax 54, and Quantity 2 gives SubTotal 108.
        /// </summary>
        public decimal AfterDiscount {
            get {
                return AppUtil.decimalToCurrency(UnitPrice * (1 - Discount / 100));
            }
        }

        public decimal Tax {
            get {
                return AppUtil.decimalToCurrency(AfterDiscount * TaxRate / 100);
            }
        }

        public decimal AfterTax {
            get {
                return AppUtil.decimalToCurrency(AfterDiscount + Tax);
            }
        }

        public decimal SubTotal {
            get {
                return AppUtil.decimalToCurrency(AfterTax * Quantity);
            }
        }

        /// <summary>
        /// Produces three lines: the product name, the after-tax unit price times the quantity, and
        /// the subtotal.
        /// </summary>
        public string Desc {
            get {
                return ProdName + "\r\n" + StrUtil.ToCurrency(AfterTax) + " X " + Quantity.ToString()
                    + "\r\n" + StrUtil.ToCurrency(SubTotal);
            }
        }
    }
}
