/*
 * Carries PayoutDto requests: find items for a vender within an optional date range, find or
 * delete one by ItemId, and merge one. The factories wrap EventResult<PayoutEventResult>'s Fault
 * or Result member in a new PayoutEventResult. getSyncEvents reports FindItems and FindById.
 */
using System;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class PayoutEvent : BaseEvent<PayoutEvent>
    {
        public static String FindItems = "PayoutEvent.FindItems";
        public static String FindById = "PayoutEvent.FindById";
        public static String DeleteById = "PayoutEvent.DeleteById";
        public static String Merge = "PayoutEvent.Merge";


        public string VenderId;
        /// <summary>
        /// The dates are nullable, so either bound can be null while the other is set.
        /// </summary>
        public DateTime? StartDate;
        public DateTime? EndDate;
        public string ItemId;
        public PayoutDto Item;

        public PayoutEvent()
        {
        }

        public PayoutEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new PayoutEventResult(EventResult<PayoutEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new PayoutEventResult(EventResult<PayoutEventResult>.Result);
        }

        public override string[] getSyncEvents()
        {
            return new[] {FindItems, FindById};
        }
    }
}
