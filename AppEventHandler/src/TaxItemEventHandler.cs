/*
 * Reads, saves and deletes tax items through the tax item service by event name; Merge leaves the
 * add-or-update choice to addOrUpdateTaxItem, and only GetAll puts data into the returned result.
 */
using System;
using Common;
using AppResource;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Service;

namespace AppEventHandler.Handler
{
    public class TaxItemEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public ITaxItemService taxItemService { get; set; }


        public EventResult execute(IGenericEvent Event)
        {
            // Expects a TaxItemEvent; otherwise e is null and Merge or DeleteById throws.
            TaxItemEvent e = Event as TaxItemEvent;
            TaxItemEventResult result = new TaxItemEventResult(AppEvent.Event.EventResult.Result);

            if (Event.getName().Equals(TaxItemEvent.GetAll))
            {
                result.TaxItems = taxItemService.getAllTaxItems();
            }

            if (Event.getName().Equals(TaxItemEvent.Merge))
            {
                taxItemService.addOrUpdateTaxItem(e.TaxItem);
            }

            
            if (Event.getName().Equals(TaxItemEvent.DeleteById))
            {
                taxItemService.deleteById(e.ItemId);
            }



            return result;
        }


    }
}
