/*
 * Carries a tax-item request: listing all items, deleting one by ItemId, or merging a TaxItemDto.
 * Results come back as TaxItemEventResult. getSyncEvents returns an empty list, so even the Merge
 * and DeleteById writes are outside that group.
 */
using System;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class TaxItemEvent : BaseEvent<TaxItemEvent>
    {
        public static String GetAll = "TaxItemEvent.GetAll";
        public static String DeleteById = "TaxItemEvent.DeleteById";
        public static String Merge = "TaxItemEvent.Merge";

        public string ItemId;
        /// <summary>
        /// TaxItem holds the whole item, while ItemId holds just a key; both are null until set.
        /// </summary>
        public TaxItemDto TaxItem;

        public TaxItemEvent()
        {
        }

        public TaxItemEvent(String eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new TaxItemEventResult(TaxItemEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new TaxItemEventResult(TaxItemEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[] { };
        }
    }
}
