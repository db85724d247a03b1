/*
 * Payment record that converts implicitly to and from Dto.PaymentDto through DtoConvert.Copy, and
 * offers a display string that pairs the amount with the transaction type.
 */
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class PaymentDto : TrackableDto
    {
        /// <summary>
        /// Being implicit, the copy runs whenever this object is assigned or passed where a
        /// Dto.PaymentDto is expected, with no cast written.
        /// </summary>
        public static implicit operator Dto.PaymentDto(PaymentDto item)
        {
            return DtoConvert.Copy<Dto.PaymentDto>(item);
        }

        public static implicit operator PaymentDto(Dto.PaymentDto item)
        {
            return DtoConvert.Copy<PaymentDto>(item);
        }

        public int RecordNo { get; set; }
        public string InvoiceId { get; set; }
        public string PaidBy { get; set; }
        public decimal Amount { get; set; }
        public string TransactionType { get; set; }
        public DateTime TransactionDate { get; set; }
        public string Note { get; set; }
        public string VenderId { get; set; }

        public string BatchId { get; set; } // 批量付款

        /// <summary>
        /// Amount uses plain decimal formatting, not currency: 12.5 paid by Cash gives "12.5
        /// [Cash]". The separator follows the current culture.
        /// </summary>
        [JsonIgnore]
        public string AmountInfo
        {
            get
            {
                // A null TransactionType concatenates as empty text, so 12.5 gives "12.5 []".
                return Amount + " [" + TransactionType + "]";
            }
        }
}
}
