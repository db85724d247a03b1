/*
 * A flat row of an in-store transaction that carries the type and payment method as strings and
 * the vendor name beside its id.
 */
using System;
using Common.Util;
using FileHelpers;

namespace Dto {
    [Serializable]
    public class InStoreTransactionItem : IdentifiableDto {
        public string CustId { get; set; }

        public string TransactionType { get; set; }

        public DateTime CreatedAt { get; set; }

        public decimal Amount { get; set; }

        public string PaymentType { get; set; }

        public string VenderId { get; set; }

        public string VenderName { get; set; }
        
    }
}
