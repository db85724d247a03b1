/*
 * Loads the log tab's XAML and then sets the refresh tooltip and group header from
 * SchedulerResource.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;
using Dto;

namespace MySchedular.Views
{
    public partial class LogCfgTabView
    {
        public LogCfgTabView()
        {
            InitializeComponent();
            DoRefresh.ToolTip = SchedulerResource.C_Refresh;
            grpMgLogs.Header = SchedulerResource.Msg_App_Log;
        }
    }
}
