/*
 * Sends an in-store event, by its name, to the item service or the credit service. Only a matching
 * read fills the result; adding a batch, or an unknown name, returns it empty. Both services must
 * be set before execute runs.
 */
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// A customer's in-store (pre-purchased) items: add a batch, and list the ones still to be
    /// used; and the customer's in-store credit.
    /// </summary>
    public class InStoreEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IPrePurchasedItemService itemService { get; set; }
        public InStoreCreditService creditService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            // Another event type gives null here, so a matching name then throws when e's fields
            // are read.
            InStoreEvent e = Event as InStoreEvent;
            InStoreEventResult result = new InStoreEventResult(EventResult.Result);

            if (Event.getName().Equals(InStoreEvent.AddBatchInStoreItems))
            {
                itemService.addBatchItems(e.Items, e.Op);
            }

            if (Event.getName().Equals(InStoreEvent.FindConsumableInStoreItemsByClientId))
            {
                result.Items = itemService.findConsumableItemsByClientId(e.ClientId);
            }

            if (Event.getName().Equals(InStoreEvent.GetCreditByCustId))
            {
                result.CustCredit = creditService.GetCredit(e.CustId);
            }

            return result;
        }
    }
}
