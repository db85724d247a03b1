/*
 * Result for EntityHistoryEvent, returning the matching EntityHistoryDto entries in Items.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class EntityHistoryEventResult : EventResult<EntityHistoryEventResult>
    {
        public List<EntityHistoryDto> Items { get; set; }
    }
}
