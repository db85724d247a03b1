/*
 * Result for ColumnEvent names. It holds one or two ResourceInfoDto values (Dto, SecDto), lists of
 * them (Dtos, Items), titles, services, a string map in ResourceDic and untyped rows in
 * ResourceObjects. It also carries ApptCount, SaleCount, TotalItem, a WorkHourMode string and a
 * ResourceInfoComplex.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class ColumnEventResult : EventResult<ColumnEventResult>
    {
        public List<ServiceDto> Services { get; set; }

        public ResourceInfoDto Dto { get; set; }
        public ResourceInfoDto SecDto { get; set; }
        public List<string> Titles { get; set; }
        public List<ResourceInfoDto> Dtos { get; set; }
        public List<ResourceInfoDto> Items { get; set; }
        public Dictionary<String, String> ResourceDic { get; set; }
        public List<object[]> ResourceObjects { get; set; }
        public int ApptCount { get; set; }
        public int SaleCount { get; set; }
        public string WorkHourMode { get; set; }
        public int TotalItem { get; set; }
        public ResourceInfoComplex Complex { get; set; }
    }
}
