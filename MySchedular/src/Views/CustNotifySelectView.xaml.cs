/*
 * Code-behind for a window that replaces its label, button and tooltip text with strings from
 * AppResource.SchedulerResource; the email and SMS send buttons get tooltips only, reusing the
 * same strings as their labels.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for CustNotifySelectView.xaml
    /// </summary>
    public partial class CustNotifySelectView : Window
    {
        public CustNotifySelectView()
        {
            // Named controls are null until this loads the XAML, so every assignment below must
            // come after it.
            InitializeComponent();
            this.labelEmailNotify.Text = AppResource.SchedulerResource.C_Email_Notification;
            this.DoClose.Content = AppResource.SchedulerResource.C_Cancel;
            this.sendApptNotifyEmail.ToolTip = AppResource.SchedulerResource.C_Email_Notification;
            this.DoClose.ToolTip = AppResource.SchedulerResource.C_Cancel;
            this.labelNotifyHistory.Content = AppResource.SchedulerResource.C_Notify_History;
            this.sendApptNotifySms.ToolTip = AppResource.SchedulerResource.C_SMS_Notification;
            this.labelSmsNotify.Text = AppResource.SchedulerResource.C_SMS_Notification;
        }

        
    }
}
