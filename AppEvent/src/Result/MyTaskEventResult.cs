/*
 * Result adding nothing to the EventResult base; the named constructor passes the event name
 * through unchanged.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class MyTaskEventResult : EventResult<MyTaskEventResult> {
      #region Constructor
      public MyTaskEventResult() { }
      public MyTaskEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
