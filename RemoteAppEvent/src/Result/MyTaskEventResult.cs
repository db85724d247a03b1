/*
 * Result holding one MyTaskDto in Dto, a list of them in Tasks and a PagedItemListModel of strings
 * in Page.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class MyTaskEventResult : EventResult<MyTaskEventResult>
    {
        public MyTaskDto Dto { get; set; }
        public List<MyTaskDto> Tasks { get; set; }
        public PagedItemListModel<String> Page { get; set; }
    }
}
