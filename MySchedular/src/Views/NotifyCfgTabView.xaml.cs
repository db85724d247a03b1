/*
 * Code-behind for the notification settings tab. After the XAML is loaded, the constructor fills
 * the captions, labels, tooltips, buttons and group header of the email and SMTP settings with
 * localized SchedulerResource strings. Each setting has a label and a separate tooltip element,
 * and both are set here. No data or behaviour lives in this class, only display text.
 */
using AppEvent.Event;
using AppEvent.Result;
using MySchedular.ViewModels;
using MySchedular.Views;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    public partial class NotifyCfgTabView : UserControl
    {
        public NotifyCfgTabView()
        {
            // The named controls are created here, so every assignment below depends on this call
            // coming first.
            InitializeComponent();

            TestSmtpServer.Content = AppResource.SchedulerResource.C_Test;
            TestSmtpServer.ToolTip = AppResource.SchedulerResource.Msg_TestEmailSetting;
            // The caption goes on the enable checkbox itself, not on a separate label.
            NotifyCfg_EmailCfg_IsEnabled.Content = AppResource.SchedulerResource.Msg_EnableEmailNotify;

            labelSender.Content = AppResource.SchedulerResource.C_Sender;
            // Tooltips are set on their own elements beside each label, not on the labels.
            senderTooltip.ToolTip = AppResource.SchedulerResource.Tip_SenderName;

            labelSenderEmail.Content = AppResource.SchedulerResource.C_SenderEmail;
            senderEmailTooltip.ToolTip = AppResource.SchedulerResource.Tip_SenderEmail;

            labelReplyTo.Content = AppResource.SchedulerResource.C_ReplyTo;
            replyEmailTooltip.ToolTip = AppResource.SchedulerResource.Tip_ReplyTo;

            labelSmtpServer.Content = AppResource.SchedulerResource.C_SmtpServer;
            smtpServerTooltip.ToolTip = AppResource.SchedulerResource.Tip_SmtpServer;

            labelSmtpPort.Content = AppResource.SchedulerResource.C_SmtpPort;
            smtpPortTooltip.ToolTip = AppResource.SchedulerResource.Tip_SmtpPort;

            labelUseSsl.Content = AppResource.SchedulerResource.C_UseSsl;
            useSslTooltip.ToolTip = AppResource.SchedulerResource.Tip_EmailUseSsl;

            labelUseHtml.Content = AppResource.SchedulerResource.C_UseHtml;
            useHtmlTooltip.ToolTip = AppResource.SchedulerResource.Tip_EmailUseHtml;

            // This label is named labeUserName, without the "l".
            labeUserName.Content = AppResource.SchedulerResource.C_UserName;
            labelPassword.Content = AppResource.SchedulerResource.C_Password;

            usernameTooltip.ToolTip = AppResource.SchedulerResource.Tip_SmtpUserName;
            passwordTooltip.ToolTip = AppResource.SchedulerResource.Tip_SmtpPass;

            labelAutoNotifyResource.Content = AppResource.SchedulerResource.Msg_AutoNotifyResource;
            labelAutoNotifyCust.Content = AppResource.SchedulerResource.Msg_AutoNotifyCust;
            // Both new-appointment labels get the same text, and so do the two cancel labels on
            // the lines after.
            labelNotifyOnApptNew1.Content = AppResource.SchedulerResource.Msg_NotifyAppt;
            labelNotifyOnApptNew.Content = AppResource.SchedulerResource.Msg_NotifyAppt;
            labelNotifyOnApptCancel.Content = AppResource.SchedulerResource.Msg_NotifyApptCancel;
            labelNotifyOnApptCancel1.Content = AppResource.SchedulerResource.Msg_NotifyApptCancel;

            OpenMsgTmpl.Content = AppResource.SchedulerResource.Msg_MsgTemplate;
            SaveData.Content = AppResource.SchedulerResource.C_Save;

            // The group header names the email section that holds the fields above.
            grpEmailNotify.Header = AppResource.SchedulerResource.C_Email;
            // The SMTP authentication label is set last, after the group header.
            labelSmtpAuth.Content = AppResource.SchedulerResource.Msg_Smtp_Auth;
        }
    }
}
