/*
 * Result carrying an Id and WorkShiftDto values in two pairs of members (WorkShift and Dto,
 * WorkShifts and Items). It also holds WorkShiftItem rows with a paged string list, work hours as
 * TimeSpanInfoDto values plus one more in TimeSpan, and a WorkShiftComplex.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class WorkShiftEventResult : EventResult<WorkShiftEventResult>
    {
        public String Id { get; set; }
        public List<WorkShiftDto> WorkShifts { get; set; }
        public WorkShiftDto WorkShift { get; set; }
        public List<WorkShiftItem> WorkShiftItems { get; set; }
        public PagedItemListModel<String> PageData { get; set; }
        public IList<TimeSpanInfoDto> WorkHours { get; set; }
        public TimeSpanInfoDto TimeSpan { get; set; }
        public WorkShiftComplex Complex { get; set; }
        public WorkShiftDto Dto { get; set; }
        public List<WorkShiftDto> Items { get; set; }
    }
}
