/*
 * Result with no own fields; callers read only what the EventResult base holds, such as its
 * message.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class MyFormEventResult : EventResult<MyFormEventResult> {
      #region Constructor
      public MyFormEventResult() { }
      public MyFormEventResult(string eventName) : base(eventName) { }
      #endregion Constructor
   }
}
