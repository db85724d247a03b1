/*
 * Chooses the interface language once at startup: the constructor switches the resource strings
 * and the current thread's culture to Chinese only when a flag file exists, and otherwise leaves
 * the system defaults in place.
 */
using System.Windows;
using System.Windows.Markup;
using MyServer.Util;
using Common.Util;
using Common;

namespace MyServer
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            InitialiseCultures();
        }

        /// <summary>
        /// 设置系统语言
        /// </summary>
        static void InitialiseCultures()
        {            
            // If the flag file is missing, or checking for it raises an IOException, both cultures
            // stay unchanged.
            if (FileUtil.FileExists(AppUtil.AppCnFlagFile))
            {
                AppResource.SchedulerResource.Culture = System.Globalization.CultureInfo.CreateSpecificCulture("zh-CN");
                System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(SupportedCulture.ChineseCHS);
            }           
        }      
    }
}
