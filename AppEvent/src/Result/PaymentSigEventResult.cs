/*
 * Result with no fields beyond the EventResult base, which holds shared data such as Msg and
 * AccessDenied.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class PaymentSigEventResult : EventResult<PaymentSigEventResult> {
      #region Constructor
      public PaymentSigEventResult() { }
      public PaymentSigEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
