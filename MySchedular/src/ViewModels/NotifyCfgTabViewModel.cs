/*
 * Edits notification settings: the SMTP mail details and which appointment events (new or
 * cancelled) automatically notify resources and customers. LoadData fetches the stored NotifyCfg
 * through the event dispatcher, or builds a blank one, and assigns it to NotifyCfg. The four
 * checkbox properties read and change that object directly, so NotifyCfg must be set before they
 * are used. The SMTP password is kept in its own field while editing and is written back into the
 * config only by SaveData. SaveData dispatches an update and, on success, stores the config in the
 * shared AppContext. TestSmtpServer sends a test message using the values currently being edited.
 */
using Caliburn.Micro;
using Dto;
using MySchedular.Util;
using System;
using System.ComponentModel.Composition;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Net.Mail;
using System.Net;

namespace MySchedular.ViewModels
{    
    [Export(typeof(NotifyCfgTabViewModel))]
    public class NotifyCfgTabViewModel : Screen
    {
        private NotifyCfg _cfg;
        public NotifyCfg NotifyCfg
        {
            get => _cfg;
            set
            {
                _cfg = value;
                NotifyOfPropertyChange(() => NotifyCfg);
                // Copies the stored password into the editable field; a null value or a config
                // without EmailCfg throws a NullReferenceException here.
                SmtpPass = _cfg.EmailCfg.SmtpPass; //work-around, avoid loop-recursive binding
                // The four flag properties are computed from the new config, so each is
                // re-announced to refresh its binding.
                NotifyOfPropertyChange(() => Resource_Appt_New);
                NotifyOfPropertyChange(() => Resource_Appt_Cancel);
                NotifyOfPropertyChange(() => Cust_Appt_New);
                NotifyOfPropertyChange(() => Cust_Appt_Cancel);
            }
        }

        private string _SmtpPass;
        public string SmtpPass
        {
            get => _SmtpPass;
            set
            {
                _SmtpPass = value;
                NotifyOfPropertyChange(() => SmtpPass);
            }
        }

        /// <summary>
        /// Reads and edits the flag set in NotifyCfg.Resource: true adds the NewAppt event and
        /// false removes it. The other three properties follow the same pattern for Cancel and for
        /// the Cust section.
        /// </summary>
        public bool Resource_Appt_New
        {
            get => NotifyCfg.Resource.HasAutoNotify(Common.NotifyEventType.NewAppt);
            set
            {
                if (value)
                    NotifyCfg.Resource.AddAutoNotify(Common.NotifyEventType.NewAppt);
                else
                    NotifyCfg.Resource.RemoveAutoNotify(Common.NotifyEventType.NewAppt);
                NotifyOfPropertyChange(() => Resource_Appt_New);
            }
        }

        public bool Resource_Appt_Cancel
        {
            get => NotifyCfg.Resource.HasAutoNotify(Common.NotifyEventType.Cancel);
            set
            {
                if (value)
                    NotifyCfg.Resource.AddAutoNotify(Common.NotifyEventType.Cancel);
                else
                    NotifyCfg.Resource.RemoveAutoNotify(Common.NotifyEventType.Cancel);
                NotifyOfPropertyChange(() => Resource_Appt_Cancel);
            }
        }

        public bool Cust_Appt_New
        {
            get => NotifyCfg.Cust.HasAutoNotify(Common.NotifyEventType.NewAppt);
            set
            {
                if (value)
                    NotifyCfg.Cust.AddAutoNotify(Common.NotifyEventType.NewAppt);
                else
                    NotifyCfg.Cust.RemoveAutoNotify(Common.NotifyEventType.NewAppt);
                NotifyOfPropertyChange(() => Cust_Appt_New);
            }
        }

        public bool Cust_Appt_Cancel
        {
            get => NotifyCfg.Cust.HasAutoNotify(Common.NotifyEventType.Cancel);
            set
            {
                if (value)
                    NotifyCfg.Cust.AddAutoNotify(Common.NotifyEventType.Cancel);
                else
                    NotifyCfg.Cust.RemoveAutoNotify(Common.NotifyEventType.Cancel);
                NotifyOfPropertyChange(() => Cust_Appt_Cancel);
            }
        }

        public void SaveData()
        {
            // Writes the edited password back before dispatching, so the config being saved
            // carries it.
            _cfg.EmailCfg.SmtpPass = _SmtpPass;
            

            var ret = Util.EventDispatcher.Instance.Dispatch(
                new AppEvent.Event.AppCfgEvent(AppEvent.Event.AppCfgEvent.UpdateNotifyCfg)
                {
                    NotifyCfg = this.NotifyCfg,
                });

            // AppContext is reassigned only when the dispatch succeeds; on failure the
            // dispatcher's message is shown instead.
            if (ret.Success)
            {
                PopUpUtil.Info(AppResource.SchedulerResource.Msg_C_SettingIsSaved);
                Com.AppContext.Instance.notifyCfg = this.NotifyCfg;
            }
            else
                PopUpUtil.Error(ret.Msg);
        }

        public void LoadData()
        {
            Util.WaitCursor.Show();

            // The cast assumes the Load dispatch returns an AppCfgEventResult; any other result
            // type throws an InvalidCastException.
            var ret = (AppEvent.Result.AppCfgEventResult)Util.EventDispatcher.Instance.Dispatch(
                new AppEvent.Event.AppCfgEvent(AppEvent.Event.AppCfgEvent.Load));

            var n = ret.NotifyCfg;
            // When nothing is stored, a blank config with empty email, resource and customer
            // sections is used, so the setter and the flag properties have objects to read.
            if (n == null)
            {
                n = new NotifyCfg();
                n.EmailCfg = new EmailCfg();
                n.Resource = new NotifyTypeCfg();
                n.Cust = new NotifyTypeCfg();
            }
            this.NotifyCfg = n;
        }

        public void OpenMsgTmpl()
        {
            Util.WaitCursor.Show();

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            var vm = new MsgTmplEditViewModel();
            var tabVM = new BindableCollection<PropertyChangedBase>();
            var emailTmplCfgTabVM = new EmailTmplCfgTabViewModel();
            // The template tab receives this tab's current NotifyCfg, and the email template tab
            // is selected before the dialog opens.
            emailTmplCfgTabVM.NotifyCfg = this._cfg;
            tabVM.Add(emailTmplCfgTabVM);
            var msgTmplKeywordTabVM = new MsgTmplKeywordTabViewModel();
            tabVM.Add(msgTmplKeywordTabVM);
            vm.CfgTabModels = tabVM;
            vm.SelectEmailTmpl();

            
            Com.AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
            // Reloads from storage after the modal dialog closes, replacing the config and
            // password in this tab with the stored ones, so unsaved edits here are dropped.
            this.LoadData();
        }

        public void TestSmtpServer()
        {
            Util.WaitCursor.Show();

            try
            {

                using (MailMessage mail = new MailMessage())
                {
                    // The test message is sent to the sender address itself, and the reply address
                    // goes into the reply-to list. An empty or malformed address throws and is
                    // reported by the outer catch.
                    mail.To.Add(new MailAddress(_cfg.EmailCfg.SenderEmail));
                    mail.From = new MailAddress(_cfg.EmailCfg.SenderEmail, _cfg.EmailCfg.SenderName, System.Text.Encoding.UTF8);
                    mail.ReplyToList.Add(new MailAddress(_cfg.EmailCfg.ReplyEmail));
                    mail.Subject = AppResource.SchedulerResource.Msg_TestEmail;
                    mail.SubjectEncoding = System.Text.Encoding.UTF8;
                    mail.Body = AppResource.SchedulerResource.Msg_TestEmail;
                    mail.BodyEncoding = System.Text.Encoding.UTF8;
                    mail.IsBodyHtml = _cfg.EmailCfg.UseHtml; //use html
                    mail.Priority = MailPriority.High;

                    using (SmtpClient smtpCli = new SmtpClient(_cfg.EmailCfg.SmtpServer))
                    {
                                                       
                        smtpCli.UseDefaultCredentials = false;
                        // Uses the password as typed in this tab rather than the saved one, so the
                        // settings can be tested before saving.
                        smtpCli.Credentials = new NetworkCredential(_cfg.EmailCfg.SmtpAccount
                            , _SmtpPass);
                        smtpCli.DeliveryMethod = SmtpDeliveryMethod.Network;
                        try
                        {
                            // A non-numeric or out-of-range port shows a dedicated error and
                            // returns before sending; the using blocks still dispose the client
                            // and the message.
                            smtpCli.Port = int.Parse(_cfg.EmailCfg.SmtpPort);
                        }
                        catch (Exception)
                        {
                            PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_Invalid_Smtp_Port);
                            return;
                        }
                        smtpCli.EnableSsl = _cfg.EmailCfg.UseSSL;
                        smtpCli.Send(mail);

                    }

                    // Reached only if Send returns without throwing; any failure while building or
                    // sending the message is shown with its exception text.
                    PopUpUtil.Info("Test OK");
                }
            }
            catch(Exception e)
            {
                PopUpUtil.Error(e.Message);
            }
        }
    }
}
