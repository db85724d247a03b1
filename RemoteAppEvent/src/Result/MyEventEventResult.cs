/*
 * Result holding one MyEventDto and a list of them, ParsedEvent entries, an EvntId string and
 * MyEventDefDto definitions.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class MyEventEventResult : EventResult<MyEventEventResult>
    {
        public MyEventDto Item { get; set; }

        public List<MyEventDto> Items { get; set; }
        public List<ParsedEvent> Evnts { get; set; }
        public String EvntId { get; set; }
        public List<MyEventDefDto> Defs { get; set; }

    }
}
