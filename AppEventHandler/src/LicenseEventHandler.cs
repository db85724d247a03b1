/*
 * Reads or replaces the stored license text through IAppMainService, chosen by the event's name;
 * appService must be injected before execute runs.
 */
using AppEventHandler.Base;
using Service;
using AppEvent.Event;
using AppEvent.Result;
using Dto;

using System;
namespace AppEventHandler.Handler
{
    public class LicenseEventHandler : IGenericEventHandler<AppEvent.Event.IGenericEvent>
    {
        public IAppMainService appService
        {
            get;
            set;
        }

        #region IGenericEventHandler Members

        public EventResult execute(AppEvent.Event.IGenericEvent Event)
        {
            // Load never reads realEvent, so only Update needs a LicenseEvent.
            LicenseEvent realEvent = Event as LicenseEvent;
            LicenseEventResult result = new LicenseEventResult(EventResult.Result);

            if (Event.getName().Equals(LicenseEvent.Load))
            {

                result.LicenseStr = appService.getLicense();
            }

            if (Event.getName().Equals(LicenseEvent.Update))
            {

                // Update sets no result field; the caller receives an empty result.
                appService.updateLicense(realEvent.LicenseStr);
            }
            return result;
        }

        #endregion
    }
}
