/*
 * Result with no own fields; the named constructor forwards the event name to the EventResult
 * base.
 */
using AppEvent.Event;

namespace AppEvent.Result {
   [System.Serializable]
   public class TreatRequestEventResult : EventResult<TreatRequestEventResult> {
      #region Constructor
      public TreatRequestEventResult() { }
      public TreatRequestEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
