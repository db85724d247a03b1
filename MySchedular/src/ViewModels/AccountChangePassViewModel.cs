/*
 * Dialog screen that changes one account's password. DoSave reads both password boxes straight
 * from the view and checks them. It then dispatches a ChangePass account event for AccountId,
 * recording the current principal's name as operator. A failed dispatch shows the dispatcher's
 * message and leaves the dialog open. Success shows a confirmation and closes the screen.
 */
using AppEvent.Event;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using AppResource;
using MySchedular.Views;
using MySchedular.Util;
using Caliburn.Micro;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(AccountChangePassViewModel))]
    public class AccountChangePassViewModel : Screen
    {
        private string _displayName = SchedulerResource.DisplayName_ChangePassword;
        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }

        }

        /// <summary>
        /// Must be set by whoever opens the dialog before DoSave runs, because it is copied
        /// unchecked into the event.
        /// </summary>
        public String AccountId;
        private String _accountname = null;
        public String AccountName
        {
            get { return _accountname; }
            set { _accountname = value; NotifyOfPropertyChange(() => AccountName); }
        }


        public void LoadData()
        {

        }


        public void DoSave()
        {

            String pass1 = ((AccountChangePassView)GetView()).PassOne.Password;
            String pass2 = ((AccountChangePassView)GetView()).PassTwo.Password;

            // Both entries must be non-empty, at least five characters and identical. For example
            // "abcde" twice passes, while "abcd" or "abcde"/"abcdf" shows the password error and
            // dispatches nothing.
            if (String.IsNullOrEmpty(pass1) || pass1.Length < 5 || String.IsNullOrEmpty(pass2) || pass2.Length < 5 || !pass1.Equals(pass2))
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_Account_Password);
                return;
            }

            EventDispatcher dispatcher = new EventDispatcher();
            // Op is the name of the identity on the current thread's principal.
            IGenericEvent @event = new AccountEvent(AccountEvent.ChangePass) { AccountId = this.AccountId, Pass = pass1, Op = System.Threading.Thread.CurrentPrincipal.Identity.Name };
            var rs= dispatcher.Dispatch(@event);
            if (!rs.Success)
            {
                PopUpUtil.Error(rs.Msg);
                return;
            }
            PopUpUtil.Info(SchedulerResource.Msg_ChangePass);
            this.TryClose();
        }

        public void DoCancel()
        {
            this.TryClose();
        }

        /// <summary>
        /// Escape routes to DoCancel and Return to DoSave, so pressing Enter runs the same
        /// validation as the save button.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                this.DoCancel();
            }
            if (e.Key.Equals(Key.Return))
            {
                this.DoSave();
            }
        }

    }
}
