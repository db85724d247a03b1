/*
 * Fills the basic-info tab's field labels from localized resources, including the product,
 * version, database version, server IP, port and the client, thread, customer and resource limits.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;

namespace MyServer.Views
{
    /// <summary>
    /// Interaction logic for BasicInfoTabView.xaml
    /// </summary>
    public partial class BasicInfoTabView : UserControl {
        public BasicInfoTabView() {
            // InitializeComponent creates the named labels, so it has to run before any caption is
            // assigned.
            InitializeComponent();
            labelProductName.Content = SchedulerResource.C_ProductName;
            labelProductVer.Content = SchedulerResource.C_Version;
            labelDbVer.Content = SchedulerResource.C_DbVersion;
            labelServerIp.Content = SchedulerResource.C_ServerIp;
            labelServerPort.Content = SchedulerResource.C_Port;
            labelMaxClients.Content = SchedulerResource.Msg_Max_Client;
            labelProcessThread.Content = SchedulerResource.Msg_ProcessThread;
            labelMaxCustomers.Content = SchedulerResource.Msg_Max_Cust;
            labelMaxResources.Content = SchedulerResource.Msg_Max_Resource;
        }
    }
}
