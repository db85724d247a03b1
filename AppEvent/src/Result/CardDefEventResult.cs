/*
 * Result with no fields of its own; it returns only what the EventResult base holds.
 */
using AppEvent.Event;

namespace AppEvent.Result {
   [System.Serializable]
   public class CardDefEventResult : EventResult<CardDefEventResult> {
      #region Constructor
      public CardDefEventResult() { }
      public CardDefEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
