using System;
using System.Collections.Generic;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// The store (vender) settings. This version keeps one store in the settings, so every id
    /// reads that store, and a store of another id can be neither saved nor removed.
    /// </summary>
    public class VenderCfgEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IAppMainService mainService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            VenderCfgEvent e = Event as VenderCfgEvent;
            VenderCfgEventResult result = new VenderCfgEventResult(EventResult.Result);

            if (Event.getName().Equals(VenderCfgEvent.GetAll))
            {
                result.Items = new List<VenderCfgDto> { mainService.getVenderCfg() };
            }

            if (Event.getName().Equals(VenderCfgEvent.GetItemById))
            {
                result.Item = mainService.getVenderCfg();
            }

            // The whole store is written, its Id included, so only the stored store (or the first
            // one, while no store Id is stored) is accepted.
            if (Event.getName().Equals(VenderCfgEvent.MergeItem))
            {
                string storedId = mainService.getVenderCfg().Id;
                if (!String.IsNullOrEmpty(storedId) && !storedId.Equals(e.Item.Id))
                {
                    throw new Exception(OneStoreMsg);
                }
                mainService.updateVenderCfg(e.Item);
            }

            if (Event.getName().Equals(VenderCfgEvent.DeleteById))
            {
                throw new Exception(OneStoreMsg);
            }

            return result;
        }

        private const string OneStoreMsg = "This version keeps a single store: no store can be added or removed.";
    }
}
