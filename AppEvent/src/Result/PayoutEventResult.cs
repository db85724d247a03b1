/*
 * Result carrying PayoutDto data, as a list in Items or one record in Item; both stay null unless
 * a handler sets them.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class PayoutEventResult : EventResult<PayoutEventResult> {
      #region Constructor
      public PayoutEventResult() { }
      public PayoutEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<PayoutDto> Items { get; set; }
      public PayoutDto Item { get; set; }
      #endregion Properties
   }
}
