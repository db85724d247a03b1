/*
 * Sends a payout event, by its name, to the payout service. A save or delete returns the result
 * unfilled, while a list or lookup fills Items or Item. payoutService must be set before execute
 * runs.
 */
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Payouts: save, list by store, find and delete.
    /// </summary>
    public class PayoutEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public PayoutService payoutService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            // Another event type gives null here, so a matching name then throws when e's fields
            // are read.
            PayoutEvent e = Event as PayoutEvent;
            PayoutEventResult result = new PayoutEventResult(EventResult.Result);

            if (Event.getName().Equals(PayoutEvent.Merge))
            {
                payoutService.Save(e.Item, e.Op);
            }

            if (Event.getName().Equals(PayoutEvent.FindItems))
            {
                // VenderId picks the store, and the two dates bound the period listed.
                result.Items = payoutService.FindItems(e.VenderId, e.StartDate, e.EndDate);
            }

            // An unknown id leaves Item null, which the screen reports as not found.
            if (Event.getName().Equals(PayoutEvent.FindById))
            {
                result.Item = payoutService.FindById(e.ItemId);
            }

            if (Event.getName().Equals(PayoutEvent.DeleteById))
            {
                payoutService.DeleteById(e.ItemId);
            }

            return result;
        }
    }
}
