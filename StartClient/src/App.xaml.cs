using AppResource;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace StartClient
{
	/// <summary>
	/// Interaction logic for App.xaml: the cloud edition, whose screens send their events to the
	/// server over HTTP.
	/// </summary>
	public partial class App : Application
	{
        public App() : base()
        {
            MySchedular.Com.AppContext.Instance.IsClient = true;
            InitialiseCultures();
        }

        private static void InitialiseCultures()
        {
            if (MySchedular.Util.FileUtil.FileExists(Common.Util.AppUtil.AppCnFlagFile))
            {
                SchedulerResource.Culture = CultureInfo.CreateSpecificCulture("zh-CN");
                Thread.CurrentThread.CurrentCulture = new CultureInfo(Common.SupportedCulture.ChineseCHS);
            }
        }
    }
}
