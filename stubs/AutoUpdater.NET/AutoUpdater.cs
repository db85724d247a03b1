// Stand-in for AutoUpdater.NET, the update service, which no package registry serves in a form
// for this program: written from this repository's callers (StartClient). Start(url) reads
// the text at url, hands it to ParseUpdateInfoEvent, and tells the user when the version parsed
// from it is newer than InstalledVersion. It downloads and installs nothing.
using System;
using System.Net.Http;
using System.Windows;

namespace AutoUpdaterDotNET
{
    public delegate void ParseUpdateInfoHandler(ParseUpdateInfoEventArgs args);

    public class ParseUpdateInfoEventArgs : EventArgs
    {
        public ParseUpdateInfoEventArgs(string remoteData)
        {
            RemoteData = remoteData;
        }

        /// <summary>The text read from the update address.</summary>
        public string RemoteData { get; private set; }

        /// <summary>What the handler parsed from RemoteData.</summary>
        public UpdateInfoEventArgs UpdateInfo { get; set; }
    }

    public class UpdateInfoEventArgs : EventArgs
    {
        public Version CurrentVersion { get; set; }
        public string ChangelogURL { get; set; }
        public bool Mandatory { get; set; }
        public string DownloadURL { get; set; }
    }

    public static class AutoUpdater
    {
        public static bool ReportErrors;
        public static bool ShowSkipButton = true;
        public static bool ShowRemindLaterButton = true;
        public static string AppTitle;
        public static Version InstalledVersion;

        public static event ParseUpdateInfoHandler ParseUpdateInfoEvent;

        private static volatile bool running;

        /// <summary>True while Start is checking.</summary>
        public static bool Running
        {
            get { return running; }
        }

        public static void Start(string appCast)
        {
            running = true;
            try
            {
                string remoteData;
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) })
                {
                    remoteData = client.GetStringAsync(appCast).GetAwaiter().GetResult();
                }
                ParseUpdateInfoEventArgs args = new ParseUpdateInfoEventArgs(remoteData);
                ParseUpdateInfoHandler handler = ParseUpdateInfoEvent;
                if (handler != null) handler(args);

                UpdateInfoEventArgs info = args.UpdateInfo;
                if (info != null && info.CurrentVersion != null && InstalledVersion != null && info.CurrentVersion > InstalledVersion)
                {
                    MessageBox.Show("Version " + info.CurrentVersion + " is available (installed: " + InstalledVersion + ").\r\n" + info.DownloadURL,
                        AppTitle, MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
            catch (Exception e)
            {
                if (ReportErrors) MessageBox.Show(e.Message, AppTitle, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            finally
            {
                running = false;
            }
        }
    }
}
