/*
 * Result carrying a SysLog array in Logs and a List of MsgItem in NotifyLogs; both are null until
 * set, not empty.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class SysLogEventResult : EventResult<SysLogEventResult> {
      #region Constructor
      public SysLogEventResult() { }
      public SysLogEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public SysLog[] Logs { get; set; }
      public List<MsgItem> NotifyLogs { get; set; }
      #endregion Properties
   }
}
