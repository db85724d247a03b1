/*
 * Holds the reply to a notification request: a bool outcome, a NotifyCfg, a BasicMessage and a
 * list of message items.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class NotifyEventResult : EventResult<NotifyEventResult> {
      public NotifyEventResult() {
      }

      public NotifyEventResult(string eventName) : base(eventName) {
      }

      /// <summary>
      /// Defaults to false when a handler does not set it.
      /// </summary>
      public bool result { get; set; }
      public NotifyCfg NotifyCfg { get; set; }
      public BasicMessage basicMessage { get; set; }
      public List<MsgItem> msgList { get; set; }
   }
}
