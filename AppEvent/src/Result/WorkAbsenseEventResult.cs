/*
 * Result with no fields of its own; the EventResult base holds everything it returns.
 */
using AppEvent.Event;

namespace AppEvent.Result {
   [System.Serializable]
   public class WorkAbsenseEventResult : EventResult<WorkAbsenseEventResult> {
      #region Constructor
      public WorkAbsenseEventResult() { }
      public WorkAbsenseEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
