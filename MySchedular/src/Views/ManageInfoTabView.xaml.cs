/*
 * Sets the localized refresh tooltip and the application-log group header on the info tab, after
 * InitializeComponent has created those named controls.
 */
using Caliburn.Micro;
using MySchedular.Com;
using MySchedular.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ManageInfoTabView.xaml
    /// </summary>
    public partial class ManageInfoTabView : UserControl
    {
        public ManageInfoTabView()
        {
            InitializeComponent();
            this.DoRefresh.ToolTip = AppResource.SchedulerResource.C_Refresh;
            this.grpMgLog.Header = AppResource.SchedulerResource.Msg_App_Log;
        }        
    }
}
