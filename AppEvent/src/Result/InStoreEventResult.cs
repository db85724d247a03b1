/*
 * Result carrying a list of PrePurchasedItemDto records and a decimal CustCredit, which is 0 until
 * set, so zero and unset look alike.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class InStoreEventResult : EventResult<InStoreEventResult> {
      #region Constructor
      public InStoreEventResult() { }
      public InStoreEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<PrePurchasedItemDto> Items { get; set; }
      public decimal CustCredit { get; set; }
      #endregion Properties
   }
}
