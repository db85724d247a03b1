/*
 * Result holding one MyCommentDto, a list of MyCommentItem rows and recordCount; Json.NET
 * serializes these under their camelCase names.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class MyCommentEventResult : EventResult<MyCommentEventResult>
    {
        public int recordCount { get; set; }
        public MyCommentDto myComment { get; set; }
        public List<MyCommentItem> myComments { get; set; }
    }
}
