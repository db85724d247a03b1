/*
 * Records one change to a customer's in-store balance of money, prepaid services or points. It
 * keeps the balance before and after, and derives a display line and an unsigned amount from those
 * values.
 */
using System;
using Common;
using Common.Util;
using FileHelpers;

namespace Dto {
    [Serializable]
    public class InStoreTransactionDto : IdentifiableDto {
        public string CustId { get; set; }

        public string Description { get; set; }

        public string InvoiceId { get; set; }

        public string PaymentId { get; set; }

        public String CardId { get; set; }

        public InStoreType TransactionType { get; set; }

        public DateTime CreatedAt { get; set; }

        public string CreatedBy { get; set; }

        public decimal Amount { get; set; }

        public string RefId { get; set; }

        public decimal AmountBefore { get; set; }

        public decimal AmountAfter { get; set; }

        public string VenderId { get; set; }

        /// <summary>
        /// Chooses the prefix from the sign of Amount. A positive amount is a deposit, a negative
        /// amount with no InvoiceId is a refund, and anything else, including zero, is consumption.
        /// The balance kind and the amount from StrUtil.ToCurrency are then appended. For example,
        /// Amount -20 with no invoice and type MONEY gives the refund prefix, the money label and
        /// the formatted -20.
        /// </summary>
        public string Desc {
            get {
                var type = (Amount > 0 ? "存入: " : "消费: ");
                if(Amount < 0 && string.IsNullOrEmpty(InvoiceId))
                    type = "退款: ";

                if(TransactionType == InStoreType.MONEY)
                    type = type + "店内金额 ";

                if(TransactionType == InStoreType.SERVICE)
                    type = type + "店内预存服务";

                if(TransactionType == InStoreType.POINT)
                    type = type + "店内积分 ";

                type = type + StrUtil.ToCurrency(Amount);

                return type;
            }
        }

        /// <summary>
        /// Derives the size of the change from the stored balances, not from Amount. With
        /// AmountBefore 100, AmountAfter 80 and a negative Amount, it returns 20.
        /// </summary>
        public decimal AmountAbs {
            get {
                if(Amount > 0)
                    return AmountAfter - AmountBefore;
                else
                    return AmountBefore - AmountAfter;
            }
        }
    }
}
