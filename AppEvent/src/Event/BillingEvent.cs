/*
 * Carries billing-item requests, filtered by an optional date range, a vender id or an appointment
 * id. The factories wrap EventResult<BillingEventResult>'s Fault or Result member in a new
 * BillingEventResult. getSyncEvents reports none of the names.
 */
using System;
using AppEvent.Result;
using Common;
using Common.Form;
using Dto;


namespace AppEvent.Event
{
    [Serializable]
    public class BillingEvent : BaseEvent<BillingEvent>
    {
        public static String GetAllBilllingItem = "BillingEvent.GetAllBilllingItem";
        public static String GetBilledItem = "BillingEvent.GetBilledItem";
        public static String GetUnBilledItem = "BillingEvent.GetUnBilledItem";
        public static String GetBillingItemByApptId = "BillingEvent.GetBillingItemByApptId";
        /// <summary>
        /// The dates are nullable auto-properties, so either bound can be left null while the other
        /// is set.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string VenderId { get; set; }
        public string ApptId { get; set; }

        public BillingEvent()
        {
        }

        public BillingEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new BillingEventResult(EventResult<BillingEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new BillingEventResult(EventResult<BillingEventResult>.Result);
        }

        /// <summary>
        /// Builds a new empty array on each call, so no billing name is reported.
        /// </summary>
        public override string[] getSyncEvents()
        {
            return new string[0];
        }
    }
}
