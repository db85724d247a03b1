/*
 * Edits the email templates for new and cancelled appointments inside a notification config.
 * Assigning NotifyCfg pulls the templates out of its EmailCfg into bindable properties. SaveData
 * writes the edited objects back into that same config, dispatches an update event and reports the
 * outcome in a popup, so NotifyCfg must be assigned before SaveData runs.
 */
using AppEvent.Event;
using AppEvent.Result;
using Caliburn.Micro;
using Common;
using Dto;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels {
    [Export(typeof(EmailTmplCfgTabViewModel))]
    public class EmailTmplCfgTabViewModel : Screen {
        private NotifyCfg _cfg;
        private GeneralMsgTmpl _ApptNewTmpl;
        private GeneralMsgTmpl _ApptRecheduleTmpl;
        private GeneralMsgTmpl _ApptCancelTmpl;
 
        public NotifyCfg NotifyCfg {
            get { return _cfg; }
            set {
                _cfg = value;
                ApptNewTmpl = NotifyCfg.EmailCfg.getMsgTmpl(NotifyEventType.ApptNew);
                ApptCancelTmpl = NotifyCfg.EmailCfg.getMsgTmpl(NotifyEventType.ApptCancel);
                // A template missing from the config is replaced by an empty one, so the view has
                // an object to bind to rather than null.
                if (ApptNewTmpl == null) ApptNewTmpl = new GeneralMsgTmpl();
                if (ApptRecheduleTmpl == null) ApptRecheduleTmpl = new GeneralMsgTmpl();
                if (ApptCancelTmpl == null) ApptCancelTmpl = new GeneralMsgTmpl();

                NotifyOfPropertyChange(() => NotifyCfg);
            } 
        }

        public GeneralMsgTmpl ApptNewTmpl {
            get { return _ApptNewTmpl; }
            set {
                _ApptNewTmpl = value;
                NotifyOfPropertyChange(() => ApptNewTmpl);
            }
        }

        public GeneralMsgTmpl ApptRecheduleTmpl {
            get { return _ApptRecheduleTmpl; }
            set {
                _ApptRecheduleTmpl = value;
                NotifyOfPropertyChange(() => ApptRecheduleTmpl);
            }
        }

        public GeneralMsgTmpl ApptCancelTmpl {
            get { return _ApptCancelTmpl; }
            set {
                _ApptCancelTmpl = value;
                NotifyOfPropertyChange(() => ApptCancelTmpl);
            }
        }

        public void SaveData() {
            // The two templates go into the shared config before the whole config is dispatched,
            // so its other settings are sent as they stand.
            NotifyCfg.EmailCfg.setMsgTmpl(NotifyEventType.ApptNew, _ApptNewTmpl);
            NotifyCfg.EmailCfg.setMsgTmpl(NotifyEventType.ApptCancel, _ApptCancelTmpl);

            EventResult result = MySchedular.Util.EventDispatcher.Instance.Dispatch(new AppCfgEvent(AppCfgEvent.UpdateNotifyCfg) { NotifyCfg = NotifyCfg }, null);
            // A successful save shows the saved-settings message; a failure shows the message
            // carried by the result.
            if (result.Success) {
                MySchedular.Util.PopUpUtil.Info(AppResource.SchedulerResource.Msg_C_SettingIsSaved);
            } else {
                MySchedular.Util.PopUpUtil.Error(result.Msg); 
            }
        }
    }
}
