/*
 * Reply to Prepare with no payload; a database version mismatch returns the event's fault result
 * instead.
 */
using AppEvent.Event;

namespace AppEvent.Result {
   [System.Serializable]
   public class AppBaseEventResult : EventResult<AppBaseEventResult> {
      #region Constructor
      public AppBaseEventResult() { }
      public AppBaseEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
