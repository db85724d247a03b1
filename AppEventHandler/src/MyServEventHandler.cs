/*
 * Handles service catalogue events: it matches the event's name against the MyServEvent name
 * constants and fills a MyServEventResult, or saves a service through IMyServService. Merge
 * creates or updates by Id, and a new service can also be filed under a category through
 * IProdCatService. Both services are injected properties that must be set before execute runs.
 */
using System.Collections.Generic;
using AppEventHandler.Base;
using Service;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
namespace AppEventHandler.Handler
{
    public class MyServEventHandler : IGenericEventHandler<AppEvent.Event.IGenericEvent>
    {
        public IMyServService servService { get; set; }

        public IProdCatService catService { get; set; }
        
        #region IGenericEventHandler Members

        public EventResult execute(AppEvent.Event.IGenericEvent Event)
        {
            MyServEvent realEvent = Event as MyServEvent;
            MyServEventResult result = new MyServEventResult(EventResult.Result);

            if (Event.getName().Equals(MyServEvent.Merge))
            {
                // An existing Id is updated; an unknown one is created.
                if (servService.serviceExist(realEvent.Service.Id))
                    servService.updateService(realEvent.Service);
                else
                {
                    servService.createService(realEvent.Service);
                    // The category link is made only on creation and only when CatId is set, so a
                    // Merge that updates never moves a service between categories.
                    if (realEvent.CatId != null)
                    {
                        catService.addProdToCat(realEvent.Service.Id, realEvent.CatId);
                    }
                }
            }

            

            // This version keeps one store, so no services are shared from a master store.
            if (Event.getName().Equals(MyServEvent.FindAvailByVender))
            {
                // An empty list, not null, so readers can iterate MasterServices without a check.
                result.MasterServices = new List<ServiceDto>();
                result.Services = servService.findActiveServices();
            }

            if (Event.getName().Equals(MyServEvent.Find))
            {
                result.Service = servService.getServiceById(realEvent.Id);
            }

            if (Event.getName().Equals(MyServEvent.FindAll))
            {
                result.Services = servService.findAllServices();
            }

            if (Event.getName().Equals(MyServEvent.FindByCatId))
            {
                result.Services = servService.findAllServicesByCat(realEvent.CatId);
            }

            return result;
        }

        #endregion
    }
}
