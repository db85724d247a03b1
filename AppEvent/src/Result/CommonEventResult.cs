/*
 * Result declaring only constructors, so it carries just the shared EventResult data such as Msg.
 */
using AppEvent.Event;

namespace AppEvent.Result {
   [System.Serializable]
   public class CommonEventResult : EventResult<CommonEventResult> {
      #region Constructor
      public CommonEventResult() { }
      public CommonEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
