using System;
using AppResource;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Prepares the database at start: builds the session factory, runs the upgrade chain, checks
    /// the version the program expects, and seeds a new database when asked.
    /// </summary>
    public class AppBaseEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IAppMainService appService { get; set; }

        public IDbService dbService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            AppBaseEvent e = Event as AppBaseEvent;
            AppBaseEventResult result = new AppBaseEventResult(EventResult.Result);

            if (Event.getName().Equals(AppBaseEvent.Prepare))
            {
                appService.InitDbFactory();
                // Each statement of the chain is committed on its own, so it runs outside any
                // unit of work.
                dbService.updateAll();
                var version = appService.getDbVersion();
                if (!String.Equals(version, e.ExpectedDbVersion))
                {
                    EventResult r = (EventResult)e.FaultResult();
                    r.Msg = SchedulerResource.C_DbVersion + ": " + version + " / " + e.ExpectedDbVersion;
                    return r;
                }
                if (e.createSampleData)
                {
                    appService.PrepareData();
                }
            }
            return result;
        }
    }
}
