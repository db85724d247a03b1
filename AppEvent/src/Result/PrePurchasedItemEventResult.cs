/*
 * Result of a pre-purchased item event: Items or Item hold DTOs and ViewItems holds view entries,
 * all null until set, with Success taken from EventResult's name check.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using AppEvent.Event;
using Dto;

namespace AppEvent.Result {

    [Serializable]
    public class PrePurchasedItemEventResult : EventResult {

        public PrePurchasedItemEventResult(String eventName) : base(eventName) { }

        // 项目集合
        public IList<PrePurchasedItemDto> Items { get; set; }
        // 项目
        public PrePurchasedItemDto Item { get; set; }
        // 叶面项目
        public IList<PrePurchasedItemViewItem> ViewItems { get; set; }
    }
}
