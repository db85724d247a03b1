/*
 * Result adding no fields; what it returns is held by the EventResult base alone.
 */
using AppEvent.Event;

namespace AppEvent.Result {
   [System.Serializable]
   public class ReviewEventResult : EventResult<ReviewEventResult> {
      #region Constructor
      public ReviewEventResult() { }
      public ReviewEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
