/*
 * Shows the details of one account: its status, last login, the roles it holds and the permissions
 * those roles grant. Assigning Account drives the chain. It fetches every role through an event
 * dispatch and keeps the ones the account has. It then assigns Roles, whose setter calls
 * RefreshPermissions to fetch the full permission list and keep those granted by at least one held
 * role. Escape or Return closes the window, and DoChangePass opens a separate password dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Caliburn.Micro;

using AppEvent.Event;
using AppEvent.Result;
using Dto;
using MySchedular.Views;
using MySchedular.Com;

using Common.Util;
using System.Windows;
using System.Windows.Input;
using MySchedular.Util;
using System.Dynamic;

namespace MySchedular.ViewModels
{
    [Export(typeof(AccountInfoViewModel))]
    public class AccountInfoViewModel : ManagedViewModel<AccountInfoView>
    {

        private String _displayName = AppResource.SchedulerResource.Msg_AccountInfo;        

        private IList<PermissionItem> _permissions;

        private IList<RoleItemViewModel> _roles;

        private AccountDto _account;

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public IList<PermissionItem> Permissions
        {
            get { return _permissions; }
            set {
                _permissions = value;
                NotifyOfPropertyChange(() => Permissions);          
            }
        }

        /// <summary>
        /// Setting Roles always recomputes Permissions, so the two lists stay in step.
        /// </summary>
        public IList<RoleItemViewModel> Roles
        {
            get { return _roles; }
            set {
                _roles = value;                
                NotifyOfPropertyChange(() => Roles);
                RefreshPermissions();
            }
        }

        public AccountDto Account
        {
            get { return _account; }
            set {                
                _account = value;
                // Stays empty when the account is null, which in turn leaves Permissions empty.
                IList<RoleItemViewModel> roleCheckBoxItems = new List<RoleItemViewModel>();
                if (_account != null)
                {
                    WaitCursor.Show();
                    foreach (AppRoleDto role in ((AccountEventResult)(new EventDispatcher().Dispatch(new AccountEvent(AccountEvent.GetAllRoles), null))).RoleList)
                    {
                        RoleCheckBoxItem cb = role.TranslateTo<RoleCheckBoxItem>();

                        // Only roles the account holds are wrapped, and roles are matched by name.
                        if (_account.hasRole(role.Name))
                        {
                            RoleItemViewModel roleItem = new RoleItemViewModel();
                            roleItem.Role = cb;
                            roleCheckBoxItems.Add(roleItem);
                        }
                    }
                }
                // _account is assigned before this so that RefreshPermissions, triggered by the
                // Roles setter, sees the new account; were it still null, the permissions would
                // come out empty.
                Roles = roleCheckBoxItems;
                // StatusStr, AccountExist, IsVisible and LastLoginStr are read-only values derived
                // from the account, so they only refresh through these notifications.
                NotifyOfPropertyChange(() => Account);
                NotifyOfPropertyChange(() => StatusStr);                
                NotifyOfPropertyChange(() => AccountExist);
                NotifyOfPropertyChange(() => IsVisible);
                NotifyOfPropertyChange(() => LastLoginStr);
            }
        }

        protected override void RefreshView() { }

        public void DoCancel()
        {
            base.TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape)){
                DoCancel();
            }
            // Return closes the window too, the same as Escape.
            if (e.Key.Equals(Key.Return)){
                DoCancel();
            }
        }

        /// <summary>
        /// Iterating _roles assumes it is non-null whenever _account is. That holds when this runs
        /// from the Roles setter, which the Account setter always invokes.
        /// </summary>
        public void RefreshPermissions()
        {
            IList<PermissionItem> permissions = new List<PermissionItem>();
            if (_account != null)
            {
                WaitCursor.Show();
                foreach (PermissionItem ck in ((AccountEventResult)(new EventDispatcher().Dispatch(new AccountEvent(AccountEvent.GetFullPermissions), null))).PermissionList)
                {
                    foreach (RoleItemViewModel role in _roles)
                    {
                        // The break adds a permission only once, at the first held role that
                        // grants it; if two roles both grant it, the list still has a single
                        // entry.
                        if (role.Role.hasPermission(ck.Key.ToString()))
                        {
                            permissions.Add(ck);
                            break;
                        }
                    }
                }
            }
            Permissions = permissions;
        }

        public void DoChangePass() {

            dynamic setting = new ExpandoObject();
            setting.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            AccountChangePassViewModel pwd = new AccountChangePassViewModel();
            // The dialog targets the logged-in user, not the account shown in this view.
            pwd.AccountId = CurrentUser.Id;
            pwd.AccountName = CurrentUser.Name;
            AppContext.Instance.windowManager.ShowDialog(pwd, null, setting);
        }

        public String AccountName
        {
            get { return LoginName(); }
        }

        /// <summary>
        /// Empty text when there is no account; otherwise the localized active or inactive label.
        /// </summary>
        public String StatusStr
        {
            get {
                if (Account == null) { return ""; }
                if (!Account.IsActive){
                    return AppResource.SchedulerResource.C_Inactive;
                }
                return AppResource.SchedulerResource.C_Active;
            }
        }

        public Boolean AccountExist
        {
            get {
                return (_account != null);
            }
        }

        public Visibility IsVisible
        {
            get {
                if (_account == null)
                {
                    // Hidden rather than Collapsed, so the bound elements still take their layout
                    // space.
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }

        public String LastLoginStr
        {
            get {
                if (Account == null) { return ""; }
                if (Account.LastLogin != null)
                {
                    return Account.LastLogin.ToString();
                }
                return "";
            }
        }

    }
}
