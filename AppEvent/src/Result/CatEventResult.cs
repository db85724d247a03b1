/*
 * Result adding no data; the named constructor passes its event name to the base unchanged.
 */
using AppEvent.Event;

namespace AppEvent.Result {
   [System.Serializable]
   public class CatEventResult : EventResult<CatEventResult> {
      #region Constructor
      public CatEventResult() { }
      public CatEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
