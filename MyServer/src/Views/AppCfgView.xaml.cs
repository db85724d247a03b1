/*
 * Gives the config window's two section selectors localized captions, one for basic info and one
 * for license and other settings.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;
using Common.Util;

namespace MyServer.Views
{
    /// <summary>
    /// Interaction logic for AppCfgView.xaml
    /// </summary>
    public partial class AppCfgView : Window
    {   public AppCfgView()
        {
            InitializeComponent();
            SelectAppCfg.Content = SchedulerResource.C_BasicInfo;
            SelectOtherCfg.Content = SchedulerResource.C_License_Other;
        }
    }
}
