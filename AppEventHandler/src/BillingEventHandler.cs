/*
 * Answers billing requests by testing the event's name against each billing name in turn and
 * filling the result's Items or Item from the billing service. A name that matches none returns
 * the starting result, which begins in the success state.
 */
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// The billing tab: the appointments to bill, all, billed or not yet billed, over a date
    /// range, and the billing line of one appointment.
    /// </summary>
    public class BillingEventHandler : IGenericEventHandler<IGenericEvent>
    {
        /// <summary>
        /// Set by EventController's Inject, which fills a writable public property that is still
        /// null with the component registered for its type.
        /// </summary>
        public IBillingService billingService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            BillingEvent e = Event as BillingEvent;
            BillingEventResult result = new BillingEventResult(EventResult.Result);

            // The three range queries differ only in the service call. Each passes StartDate and
            // EndDate as sent.
            if (Event.getName().Equals(BillingEvent.GetAllBilllingItem))
            {
                result.Items = billingService.getAllBilllingItem(e.StartDate, e.EndDate);
            }

            if (Event.getName().Equals(BillingEvent.GetBilledItem))
            {
                result.Items = billingService.getBilledItem(e.StartDate, e.EndDate);
            }

            if (Event.getName().Equals(BillingEvent.GetUnBilledItem))
            {
                result.Items = billingService.getUnBilledItem(e.StartDate, e.EndDate);
            }

            // The one appointment's line goes to Item, not Items.
            if (Event.getName().Equals(BillingEvent.GetBillingItemByApptId))
            {
                result.Item = billingService.getBillingItemByApptId(e.ApptId);
            }

            return result;
        }
    }
}
