/*
 * Carries ItemConvertorDto requests: create or update one, list them, list their items, find by
 * ItemId, and delete by Id. The factories wrap EventResult<ItemConvertorEventResult>'s Fault or
 * Result member in a new ItemConvertorEventResult. getSyncEvents reports CreateOrUpdate and
 * DeleteById.
 */
using System;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class ItemConvertorEvent : BaseEvent<ItemConvertorEvent>
    {
        public ItemConvertorEvent()
        {
        }

        public ItemConvertorEvent(string eventName) : base(eventName)
        {
        }

        /// <summary>
        /// Dto carries the full record for CreateOrUpdate; ItemId and Id are separate id strings.
        /// </summary>
        public ItemConvertorDto Dto;
        public string ItemId;
        public string Id;

        public static String CreateOrUpdate = "ItemConvertorEvent.CreateOrUpdate";

        public static String FindAll = "ItemConvertorEvent.FindAll";

        public static String FindAllItems = "ItemConvertorEvent.FindAllItems";

        public static String FindByItemId = "ItemConvertorEvent.FindByItemId";

        public static String DeleteById = "ItemConvertorEvent.DeleteById";

        public override IEventResult FaultResult()
        {
            return new ItemConvertorEventResult(EventResult<ItemConvertorEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new ItemConvertorEventResult(EventResult<ItemConvertorEventResult>.Result);
        }

        /// <summary>
        /// Reports only the two names, CreateOrUpdate and DeleteById; the three find names are left
        /// out.
        /// </summary>
        public override string[] getSyncEvents()
        {
            return new string[] {CreateOrUpdate, DeleteById};
        }
    }
}
