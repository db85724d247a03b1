using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// A customer's in-store (pre-purchased) items: add a batch, and list the ones still to be
    /// used.
    /// </summary>
    public class InStoreEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IPrePurchasedItemService itemService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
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

            return result;
        }
    }
}
