/*
 * Result carrying Dto.Treat data: one TreatProcDto, a list of them in TreatProcs, and a list of
 * TreatEstiDto records in Estis; all three start null.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto.Treat;

namespace AppEvent.Result {
   [System.Serializable]
   public class TreatProcEventResult : EventResult<TreatProcEventResult> {
      #region Constructor
      public TreatProcEventResult() { }
      public TreatProcEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public TreatProcDto TreatProc { get; set; }
      public IList<TreatProcDto> TreatProcs { get; set; }
      public IList<TreatEstiDto> Estis { get; set; }
      #endregion Properties
   }
}
