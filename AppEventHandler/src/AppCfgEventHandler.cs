using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// The settings windows: the calendar and display settings, the other settings and the
    /// notify settings, loaded together and saved apart.
    /// </summary>
    public class AppCfgEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IAppMainService mainService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            AppCfgEvent e = Event as AppCfgEvent;
            AppCfgEventResult result = new AppCfgEventResult(EventResult.Result);

            if (Event.getName().Equals(AppCfgEvent.Load))
            {
                result.Cfg = mainService.getCfg();
                result.OtherCfg = mainService.getOtherCfg();
                result.NotifyCfg = mainService.getNotifyCfg();
            }

            // The other settings are written only when the screen sends them.
            if (Event.getName().Equals(AppCfgEvent.Update))
            {
                mainService.updateAppCfg(e.Cfg);
                if (e.OtherCfg != null)
                {
                    mainService.updateOtherCfg(e.OtherCfg);
                }
            }

            if (Event.getName().Equals(AppCfgEvent.UpdateNotifyCfg))
            {
                mainService.updateNotifyCfg(e.NotifyCfg);
            }

            return result;
        }
    }
}
