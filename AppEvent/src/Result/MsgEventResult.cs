/*
 * Holds the reply that carries a list of AppMessage items in Msgs.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class MsgEventResult : EventResult<MsgEventResult> {
      public List<AppMessage> Msgs;
      public MsgEventResult() {
      }

      public MsgEventResult(string eventName) : base(eventName) {
      }
   }
}
