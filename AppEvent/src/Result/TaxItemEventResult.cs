/*
 * Holds the reply that returns tax items as a list of TaxItemDto, which stays null until set.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class TaxItemEventResult : EventResult<TaxItemEventResult> {
      #region Constructor
      public TaxItemEventResult() { }
      public TaxItemEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<TaxItemDto> TaxItems { get; set; }
      #endregion Properties
   }
}
