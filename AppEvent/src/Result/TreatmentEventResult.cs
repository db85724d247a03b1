/*
 * Result carrying one Dto.Treat TreatmentDto in the lowercase treatment property, null until set;
 * the class is its own base type argument.
 */
using AppEvent.Event;
using Dto.Treat;

namespace AppEvent.Result {
   [System.Serializable]
   public class TreatmentEventResult : EventResult<TreatmentEventResult> {
      #region Constructor
      public TreatmentEventResult() { }
      public TreatmentEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public TreatmentDto treatment { get; set; }
      #endregion Properties
   }
}
