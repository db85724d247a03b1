/*
 * Holds the reply to a payment request: an id, payments and payment items, a single payment, a
 * sum, payment methods and an in-store transaction. A handler fills the members its operation
 * needs and leaves the rest null or 0.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class PaymentEventResult : EventResult<PaymentEventResult> {
      #region Constructor
      public PaymentEventResult() { }
      public string Id { get; set; }
      public PaymentEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<PaymentDto> Payments { get; set; }
      public IList<PaymentItem> PaymentItems { get; set; }
      public PaymentDto Payment { get; set; }
      /// <summary>
      /// A decimal that defaults to 0m when no sum is set.
      /// </summary>
      public decimal PaymentSum { get; set; }
      public IList<PaymentMethodDto> PaymentMethods { get; set; }
      public PaymentMethodDto PaymentMethod { get; set; }
      public InStoreTransactionDto InStoreTransaction { get; set; }
      #endregion Properties
   }
}
