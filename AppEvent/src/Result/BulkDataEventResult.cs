/*
 * Result payload for bulk data events that inherits name-based Success from EventResult;
 * properties stay null, and Exist stays false, until set.
 */
using System;
using System.Collections.Generic;

using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
    [Serializable]
    public class BulkDataEventResult : EventResult {

        public BulkDataEventResult(String eventName) : base(eventName) { }

        // 唯一标识
        public String Id { get; set; }
        // 预约项目
        public ApptItem Item { get; set; }
        // 预约项目
        public ApptItem[] Items { get; set; }
        // 销售记录ID
        public String SaleRecordId{ get; set; }
        // 是否存在
        public bool Exist{ get; set; }

        /// <summary>
        /// Each entry is a loosely typed string-to-object map rather than a typed item.
        /// </summary>
        public List<Dictionary<String, Object>> Evnts { get; set; }
        public ApptItem[] Appts { get; set; }
        public IList<ResourceInfoDto> Columns { get; set; }
        public IList<String> Titles { get; set; }
    }
}
