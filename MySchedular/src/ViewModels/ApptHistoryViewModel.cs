/*
 * Shows an appointment's action history as one block of text. Assigning ApptId starts a background
 * task that asks the event dispatcher for the logs with that reference id and formats each log as
 * one line. It then hands the text to ApptLogs on the UI thread, whose change notification
 * refreshes the view; Escape closes the view.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Dto;
using MySchedular.Views;
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MySchedular.ViewModels {
    [Export(typeof(ApptHistoryViewModel))]
    public class ApptHistoryViewModel : BaseViewModel<ApptHistoryView> {
        private string _displayName = SchedulerResource.Msg_ActionHistory;
        private string _apptLogs;

        protected override void RefreshView() { 
        }

        public override string DisplayName {
            get { return _displayName; } 
            set { _displayName = value; }
        }

        public string ApptId {
            set { 
                // The task is not awaited, so each assignment starts its own fetch and whichever
                // finishes last sets the text.
                var dummy = Task.Factory.StartNew(() =>  {
                    SysLogEventResult syslogResult = (SysLogEventResult)MySchedular.Util.EventDispatcher.Instance.Dispatch(new SysLogEvent(SysLogEvent.GetByRefId) { RefId = value }, null);
                    string logs = "";
                    // On failure, logs stays empty, so the view shows a blank history rather than
                    // an error.
                    if (syslogResult.Success){
                        foreach (SysLog log in syslogResult.Logs) {
                            logs += string.Format(AppResource.SchedulerResource.Log_Msg_Format, log.CreatedAt.ToString(), log.CreatedBy, log.Msg) + "\r\n";
                        }
                    }

                    // Bound WPF properties must change on the UI thread, so the result is passed
                    // through the application dispatcher.
                    System.Windows.Application.Current.Dispatcher.Invoke(() => { ApptLogs = logs; });
                }); //end task;
            }
        }

        public string ApptLogs {
            get {
                return _apptLogs;
            }
            set {
                _apptLogs = value;
                NotifyOfPropertyChange(() => ApptLogs);
            }
        }

        //close after press esc
        public void PreviewKeyUp(KeyEventArgs e) {
            if (e.Key.Equals(Key.Escape)) {
                base.TryClose();
            }
        }
    }
}
