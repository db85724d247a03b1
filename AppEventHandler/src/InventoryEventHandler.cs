/*
 * Passes each slip event to InventoryService and returns one InventoryEventResult. VoidTransaction
 * and MergeInTransaction send only the slip id and the operator, and they put nothing in the
 * result.
 */
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Goods-received and goods-returned slips: save, find, list, void and post. Acting on an
    /// unknown slip, or changing a void or posted one, comes back as a fault with its message.
    /// </summary>
    public class InventoryEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public InventoryService inventoryService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            InventoryEvent e = Event as InventoryEvent;
            InventoryEventResult result = new InventoryEventResult(EventResult.Result);

            if (Event.getName().Equals(InventoryEvent.CreateOrUpdateTransaction))
            {
                inventoryService.Save(e.dto, e.Op);
                // The result carries the same dto object the caller sent, as Save left it, not a
                // fresh read from the store.
                result.Dto = e.dto;
            }

            if (Event.getName().Equals(InventoryEvent.FindTransactionById))
            {
                result.Dto = inventoryService.FindById(e.itemId);
            }

            if (Event.getName().Equals(InventoryEvent.VoidTransaction))
            {
                inventoryService.Void(e.itemId, e.Op);
            }

            if (Event.getName().Equals(InventoryEvent.MergeInTransaction))
            {
                inventoryService.MergeIn(e.itemId, e.Op);
            }

            if (Event.getName().Equals(InventoryEvent.FindAllTransaction))
            {
                // FindAll takes no arguments, so the list is not narrowed here.
                result.items = inventoryService.FindAll();
            }

            if (Event.getName().Equals(InventoryEvent.FindProvidersAndWarehouses))
            {
                // Both lists come back in one result, read one after the other.
                result.Providers = inventoryService.FindProviders();
                result.Warehouses = inventoryService.FindWarehouses();
            }

            return result;
        }
    }
}
