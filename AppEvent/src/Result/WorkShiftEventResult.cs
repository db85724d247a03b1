/*
 * Result declaring only constructors; the named one hands the event name to the EventResult base.
 */
using AppEvent.Event;

namespace AppEvent.Result {
   [System.Serializable]
   public class WorkShiftEventResult : EventResult<WorkShiftEventResult> {
      #region Constructor
      public WorkShiftEventResult() { }
      public WorkShiftEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
