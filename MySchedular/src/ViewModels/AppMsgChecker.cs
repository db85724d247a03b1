/*
 * Polls a server message and copies its text into the AppMsg property of the assigned AppViewModel
 * every half hour.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using System.Threading;
using LocalService;

namespace MySchedular.ViewModels
{
    public class AppMsgChecker
    {
        /// <summary>
        /// Main Thread controls
        /// </summary>
        private AppViewModel _mainThread;

        public AppViewModel MainThread
        {
            get { return _mainThread; }
            set { _mainThread = value; }
        }

        LocalService.UtilService util = new LocalService.UtilService();
        string _cultureName = "";

        public AppMsgChecker(string cultureName)
        {
            _cultureName = cultureName;
        }

        public void check()
        {
            string culture = "";
            // Only the Simplified Chinese culture maps to the "cn" code; any other culture sends
            // an empty code to checkServerMsg.
            if (_cultureName.Equals(SupportedCulture.ChineseCHS))
            {
                culture = "cn";
            }

            // The loop never exits, so check blocks its caller for good and belongs on a
            // background thread. MainThread must be set first, or the assignment below throws
            // NullReferenceException.
            while (true)
            {
                MainThread.AppMsg = util.checkServerMsg(culture).Msg;
                // 1,800,000 ms is 30 minutes between polls.
                Thread.Sleep(1800000);
            }
        }
    }
}
