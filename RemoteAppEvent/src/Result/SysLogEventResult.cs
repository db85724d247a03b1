/*
 * Result holding AcctLogDto entries, BasicMessage entries in NotifyLogs, and smsMsgCount, which is
 * a public field rather than a property.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class SysLogEventResult : EventResult<SysLogEventResult>
    {
        public List<AcctLogDto> Logs { get; set; }
        public int smsMsgCount;
        public List<BasicMessage> NotifyLogs { get; set; }
    }
}
