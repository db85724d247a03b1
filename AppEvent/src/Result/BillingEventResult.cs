/*
 * Result carrying billing data, either a list or a single BillingItem; both start null, and the
 * named constructor forwards its event name to the base.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class BillingEventResult : EventResult<BillingEventResult> {
      #region Constructor
      public BillingEventResult() { }
      public BillingEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<BillingItem> Items { get; set; }
      public BillingItem Item { get; set; }
      #endregion Properties
   }
}
