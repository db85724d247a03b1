/*
 * Code-behind for the main window. After the XAML loads, it replaces the captions of the window's
 * buttons, menu items, labels, grid columns and tabs with strings from SchedulerResource, so the
 * text shown comes from that resource class rather than from the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace MyServer
{
    /// <summary>
    /// AppView.xaml 的交互逻辑
    /// </summary>
    public partial class AppView : Window
    {
        public AppView()
        {
            // This call must come first, because the named controls set below are null until
            // InitializeComponent builds the XAML tree.
            InitializeComponent();

            DoStart.Content = AppResource.SchedulerResource.C_Start;
            DoStop.Content = AppResource.SchedulerResource.C_Stop;
            DoBackup.Header = AppResource.SchedulerResource.C_Backup;

            labelHost.Content = AppResource.SchedulerResource.C_HostIp;
            labelPort.Content = AppResource.SchedulerResource.C_Port;
            labelStatus.Content = AppResource.SchedulerResource.C_Status;

            DoSetting.Header = AppResource.SchedulerResource.C_Setting;
            ShowAbout.Header = AppResource.SchedulerResource.Header_App_AboutQUAVOVIK;

            this.loginNameColumn.Header= AppResource.SchedulerResource.C_Login;
            // The IP column reuses the C_HostIp caption that labelHost also shows.
            this.IpColumn.Header = AppResource.SchedulerResource.C_HostIp;
            this.dtColumn.Header = AppResource.SchedulerResource.Msg_LoginDate;

            this.ClientsTab.Header = AppResource.SchedulerResource.C_Client_Conn;
            this.LogsTab.Header = AppResource.SchedulerResource.C_Logs;

            labelLogSize.Content = AppResource.SchedulerResource.Msg_Log_Size;
        }
    }
}
