/*
 * Shows the system log as one text block: LoadData fetches every entry through a GetAll log event
 * on a background task and writes the joined text into Logs on the UI thread.
 */
using AppEvent.Event;
using AppEvent.Result;
using Caliburn.Micro;
using Dto;
using MySchedular.Util;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Result = AppEvent.Result;

namespace MySchedular.ViewModels
{
    [Export(typeof(LogCfgTabViewModel))]
    public class LogCfgTabViewModel : PropertyChangedBase
    {
        #region public variables
        private string _logs;
        public string Logs
        {
            get
            {
                return _logs;
            }
            set
            {
                _logs = value;
                NotifyOfPropertyChange(() => Logs);
            }
        }
        #endregion

        #region public action
        public void DoRefresh()
        {
            LoadData();
        }

        public void LoadData()
        {
            WaitCursor.Show();
            Task.Factory.StartNew(() =>
            {
                string logs = "";
                var evtResult = (SysLogEventResult)new EventDispatcher().Dispatch(new SysLogEvent(SysLogEvent.GetAll), null);
                if (evtResult.Success)
                {
                    foreach (var e in evtResult.Logs)
                    {
                        // Each entry is prefixed with a line break, so the text starts with one; a
                        // failed fetch leaves it empty.
                        logs = logs + "\r\n" + e.Display;
                    }
                }
                // Logs raises property-change notification for the bound view, so it is set
                // through the application dispatcher rather than from the task.
                System.Windows.Application.Current.Dispatcher.Invoke(() => {
                    Logs = logs;
                    return;
                });
            });
        }

        #endregion
    }
}
