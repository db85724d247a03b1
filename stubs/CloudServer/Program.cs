// Stand-in for the cloud service of the cloud edition (see CloudHost.cs): starts it on the
// address given on the command line, with its own data folder beside it.
using System;
using System.IO;
using System.Threading;
using AppEvent.Event;
using AppEventHandler.Base;
using Common.Util;

namespace CloudServer
{
    /// <summary>
    /// Copies the preset database in when none exists, runs Prepare (sample data only then), and
    /// serves CloudHost until the process ends; a failed preparation returns 1.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://localhost:5080/";
            AppUtil.CommonAppRoot = Path.Combine(AppContext.BaseDirectory, "data");
            Directory.CreateDirectory(AppUtil.AppDataPath);
            bool created = !File.Exists(AppUtil.DBFilePath);
            if (created)
            {
                File.Copy(AppUtil.AppPreDbFilePath, AppUtil.DBFilePath);
            }
            EventResult prepared = new EventController().processEvent(new AppBaseEvent(AppBaseEvent.Prepare)
            {
                ExpectedDbVersion = LicenseManager.Instance.DbVersion,
                createSampleData = created
            });
            if (!prepared.Success)
            {
                Console.Error.WriteLine(prepared.Msg);
                return 1;
            }

            using (CloudHost host = new CloudHost(url, Path.Combine(AppContext.BaseDirectory, "releases.json")))
            {
                host.Start();
                Console.WriteLine("Cloud service stand-in listening on " + url + " (Ctrl+C stops it).");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
