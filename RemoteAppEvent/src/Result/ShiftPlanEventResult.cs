/*
 * Result holding a Count, one ShiftPlanDto, one ShiftPlanItem and a list of them, and a
 * ShiftPlanComplex.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class ShiftPlanEventResult : EventResult<ShiftPlanEventResult>
    {
        public int Count { get; set; }
        public ShiftPlanDto Dto { get; set; }
        public ShiftPlanItem Item { get; set; }
        public List<ShiftPlanItem> Items { get; set; }
        public ShiftPlanComplex Complex { get; set; }
    }
}
