/*
 * Result carrying Dto.Treat data: a list of TreatPrescDto records in TreatPrescs and one
 * TreatPrescItem; each is null until a handler sets it.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto.Treat;

namespace AppEvent.Result {
   [System.Serializable]
   public class TreatPrescEventResult : EventResult<TreatPrescEventResult> {
      #region Constructor
      public TreatPrescEventResult() { }
      public TreatPrescEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<TreatPrescDto> TreatPrescs { get; set; }
      public TreatPrescItem TreatPrescItem { get; set; }
      #endregion Properties
   }
}
