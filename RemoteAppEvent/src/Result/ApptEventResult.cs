/*
 * Result for ApptEvent names. It has members for single values (Dto, ComplexItem, Status, ApptId,
 * SaleRecordId), lists (Items, Ids, and Evnts as name-to-value maps), and counts (Count, Total),
 * plus Exist and Rescheduled flags.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class ApptEventResult : EventResult<ApptEventResult>
    {
        public ApptComplex ComplexItem { get; set; }

        public int Count { get; set; }
        public string SaleRecordId { get; set; }
        public bool Exist { get; set; }
        public List<Dictionary<String, Object>> Evnts { get; set; }
        public ApptDto Dto { get; set; }
        public ApptStatus Status {get; set;}
        public List<ApptItem> Items { get; set; }
        public List<string> Ids { get; set; }
        public Boolean Rescheduled { get; set; }
        public String ApptId { get; set; }
        public int Total { get; set; }
    }
}
