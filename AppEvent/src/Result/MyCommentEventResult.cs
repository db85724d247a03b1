/*
 * Result carrying a List of MyCommentDto records in myComments, null until set; the named
 * constructor passes the event name to the base.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class MyCommentEventResult : EventResult<MyCommentEventResult> {
      #region Constructor
      public MyCommentEventResult() { }
      public MyCommentEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public List<MyCommentDto> myComments { get; set; }
      #endregion Properties
   }
}
