/*
 * Result with no fields of its own; it carries only the EventResult base data.
 */
using AppEvent.Event;

namespace AppEvent.Result {
   [System.Serializable]
   public class QueueEventResult : EventResult<QueueEventResult> {
      #region Constructor
      public QueueEventResult() { }
      public QueueEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
