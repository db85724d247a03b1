/*
 * Result with no own fields; it names itself as the EventResult type argument.
 */
using AppEvent.Event;

namespace AppEvent.Result {
   [System.Serializable]
   public class CustTipEventResult : EventResult<CustTipEventResult> {
      #region Constructor
      public CustTipEventResult() { }
      public CustTipEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
