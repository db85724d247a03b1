/*
 * Request event for pre-purchased items: the event name picks the operation (by id, by client or
 * in batch), and the public fields carry its input. Both outcomes are answered with a
 * PrePurchasedItemEventResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using AppEvent.Result;
using Dto;

namespace AppEvent.Event {

    [Serializable]
    public class PrePurchasedItemEvent : BaseEvent {

        // 事件 获取预购项目
        public static String GetItemById = "PrePurchasedItemEvent.GetItemById";
        // 事件 删除预购项目
        public static String DeleteItemById = "PrePurchasedItemEvent.DeleteItemById";
        // 事件 获取项目
        public static String FindAllItemsByClientId = "PrePurchasedItemEvent.FindAllItemsByClientId";
        // 事件 获取消耗性项目
        public static String FindConsumableItemsByClientId = "PrePurchasedItemEvent.FindConsumableItemsByClientId";
        // 事件 批量添加项目
        public static string AddBatchItems = "PrePurchasedItemEvent.AddBatchItems";
        // 事件 更新项目
        public static string UpdateItem = "PrePurchasedItemEvent.UpdateItem";

        // 快照唯一ID
        public string ItemId;
        // 客户唯一ID
        public string ClientId;

        // 单个项目
        public PrePurchasedItemDto Item;
        // 多个项目
        public IList<PrePurchasedItemDto> Items;

        /// <summary>
        /// The constructor sets only the name; ItemId, ClientId, Item and Items stay null until
        /// assigned.
        /// </summary>
        public PrePurchasedItemEvent(String eventName) : base(eventName) { }

        public override EventResult FaultResult() {
            return new PrePurchasedItemEventResult(EventResult.Fault);
        }

        /// <summary>
        /// Named Result, so the returned object's Success reads true; FaultResult's Fault name
        /// reads false.
        /// </summary>
        public override EventResult SuccessResult() {
            return new PrePurchasedItemEventResult(EventResult.Result);
        }   
    }
}
