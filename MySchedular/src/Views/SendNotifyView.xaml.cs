/*
 * Send-notification window that, after InitializeComponent, sets its heading label from a
 * localized message and gives the customer and resource labels localized tooltips.
 */
using MySchedular.Com;
using MySchedular.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for SendNotifyView.xaml
    /// </summary>
    public partial class SendNotifyView : Window
    {
        public SendNotifyView()
        {
            InitializeComponent();
            SendNotifyyLabel.Content = AppResource.SchedulerResource.Msg_SendApptNotify;
            ClientInfoLabel.ToolTip=AppResource.SchedulerResource.Msg_NotifyCust;
            ResourceInfoLabel.ToolTip = AppResource.SchedulerResource.Msg_NotifyResource;
        }
    }
}
