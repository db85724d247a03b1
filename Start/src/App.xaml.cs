/*
 * Switches the app to Simplified Chinese when a flag file exists. It runs in the constructor, so
 * the culture is set before any view or resource string is used.
 */
using AppResource;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace Start
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App : Application
	{
        public App() : base()
        {
            InitialiseCultures();
        }

        private static void InitialiseCultures()
        {
            if (MySchedular.Util.FileUtil.FileExists(Common.Util.AppUtil.AppCnFlagFile))
            {
                SchedulerResource.Culture = CultureInfo.CreateSpecificCulture("zh-CN");
                // The resource culture picks translated strings, and the thread culture sets
                // number and date formatting.
                Thread.CurrentThread.CurrentCulture = new CultureInfo(Common.SupportedCulture.ChineseCHS);
            }
        }
    }
}
