/*
 * Result with no own properties; the named constructor passes its name to the EventResult base.
 */
using AppEvent.Event;

namespace AppEvent.Result {
   [System.Serializable]
   public class SalePolicyEventResult : EventResult<SalePolicyEventResult> {
      #region Constructor
      public SalePolicyEventResult() { }
      public SalePolicyEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
