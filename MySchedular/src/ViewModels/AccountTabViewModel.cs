/*
 * Backs the accounts tab. It loads the account list, and on each selection it fetches that
 * account's roles and permissions and re-raises the button state properties. Create and modify
 * open AccountEditViewModel as a modal dialog, and the list is reloaded only when the dialog
 * reports Saved. Enable, disable and password change act on the selected account. After a change,
 * refreshList reloads the list and finds the previously selected account again by id through
 * previousSelectedAccountId, so the selection setter loads its details once more.
 */
using System;
using Caliburn.Micro;
using System.ComponentModel.Composition;
using MySchedular.Views;
using MySchedular.Com;
using Dto;
using MySchedular.Util;
using System.Collections.Generic;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Common.Util;
using System.Threading;

namespace MySchedular.ViewModels
{
    [Export(typeof(AccountTabViewModel))]
    public class AccountTabViewModel : ManagedViewModel<AccountTabView>
    {
        private IList<AccountItem> _accounts;
        private AccountItem _selectedAccount;
        /// <summary>
        /// Holds the id to reselect after refreshList reloads Accounts; when it is null, nothing
        /// ends up selected.
        /// </summary>
        private string previousSelectedAccountId;
        private IList<PermissionItem> _permissions;
        private IList<AppRoleDto> _roles;

        protected override void RefreshView()
        {
        }

        public IList<AccountItem> Accounts
        {
            get
            {
                return _accounts;
            }
            set
            {
                _accounts = value;
                NotifyOfPropertyChange(() => Accounts);
            }
        }

        public AccountItem SelectedAccount
        {
            get
            {
                return _selectedAccount;
            }
            set
            {
                this._selectedAccount = value;
                // Clearing the selection empties the detail lists without dispatching anything.
                if (SelectedAccount == null)
                {
                    Roles = null;
                    Permissions = null;
                }
                else
                {
                    WaitCursor.Show();
                    var r = (AccountEventResult)new EventDispatcher().Dispatch(new AccountEvent(AccountEvent.FindById) { AccountId = SelectedAccount.Id });
                    // When the lookup fails, the error is shown and the setter returns before any
                    // notification, so Roles, Permissions and the button properties keep their
                    // earlier values.
                    if (!r.Success)
                    {
                        PopUpUtil.Error(r.Msg);
                        return;
                    }
                    Roles = r.Account.RoleList;
                    Permissions = r.Account.PermissionList;
                }
                NotifyOfPropertyChange(() => SelectedAccount);
                // The button properties are all derived from SelectedAccount, so they are
                // re-raised on every change.
                NotifyOfPropertyChange(() => EnableBtnVisible);
                NotifyOfPropertyChange(() => DisableBtnVisible);
                NotifyOfPropertyChange(() => ChangePassBtnVisible);
                NotifyOfPropertyChange(() => ModifyBtnEnable);
            }

        }

        public IList<PermissionItem> Permissions
        {
            get
            {
                return _permissions;
            }
            set
            {
                _permissions = value;
                NotifyOfPropertyChange(() => Permissions);
            }
        }

        public IList<AppRoleDto> Roles
        {
            get
            {
                return _roles;
            }
            set
            {
                _roles = value;
                NotifyOfPropertyChange(() => Roles);
            }
        }
        public void LoadData()
        {
            WaitCursor.Show();
            Accounts = ((AccountEventResult)new EventDispatcher().Dispatch(new AccountEvent(AccountEvent.GetAccountItems))).AccountItems;
        }

        public void DoCreate()
        {
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            // LoadData runs before Account is set because the dialog's Account setter matches the
            // account against the loaded locations.
            AccountEditViewModel vm = new AccountEditViewModel();
            vm.LoadData();
            vm.IsAdding = true;
            vm.Account = new AccountDto {
                IsActive = true   
            };
            AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
            // Saved is true only when the dialog created the account; cancelling leaves the list
            // as it is.
            if (vm.Saved)
            {
                LoadData();
            }
        }

        public string EnableBtnVisible
        {
            get
            {
                // The returned strings match WPF Visibility names. Enable shows only for an
                // inactive account and disable only for an active one, so at most one of them is
                // visible.
                if (SelectedAccount != null && !SelectedAccount.IsActive)
                {
                    return "Visible";
                }
                return "Hidden";
            }
        }
        public string DisableBtnVisible
        {
            get
            {
                if (SelectedAccount != null && SelectedAccount.IsActive)
                {
                    return "Visible";
                }
                return "Hidden";
            }
        }
        public string ChangePassBtnVisible
        {
            get
            {
                if (SelectedAccount != null)
                {
                    return "Visible";
                }
                return "Hidden";
            }
        }
        public bool ModifyBtnEnable
        {
            get
            {
                return SelectedAccount != null;
            }
        }
        public void DoModify()
        {
            WaitCursor.Show();

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            AccountEditViewModel vm = new AccountEditViewModel();
            vm.IsAdding = false;
            vm.LoadData();

            // Reloads the account by id instead of using the list item, so the dialog edits the
            // current stored data.
            vm.Account = ((AccountEventResult)new EventDispatcher().Dispatch(new AccountEvent(AccountEvent.FindById) { AccountId = SelectedAccount.Id })).Account;
            if (null == vm.Account)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_Account_FindAccount);
                // Clearing the remembered id leaves nothing selected after the reload, because no
                // item's Id equals null.
                this.previousSelectedAccountId = null;
                refreshList();
                return;
            }
            AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
            if (vm.Saved)
            {
                // Remembers the edited account so it is selected again after the list reloads.
                this.previousSelectedAccountId = vm.Account.Id;
                refreshList();
            }
        }

        private AccountItem findAccountFromList(string accoundId)
        {
            if (this.Accounts == null)
            {
                return null;
            }
            // A linear search by Id that returns null when the list is not loaded or has no match.
            foreach (AccountItem ai in this.Accounts)
            {
                if (ai.Id.Equals(accoundId))
                {
                    return ai;
                }
            }
            return null;
        }

        public void DoEnable()
        {
            WaitCursor.Show();

            EventDispatcher dispatcher = new EventDispatcher();
            // The current thread principal's name is sent as the operator.
            dispatcher.Dispatch(new AccountEvent(AccountEvent.Open) { AccountId = this.SelectedAccount.Id, Op = Thread.CurrentPrincipal.Identity.Name });

            this.previousSelectedAccountId = this.SelectedAccount.Id;
            refreshList();
        }

        public void DoDisable()
        {
            WaitCursor.Show();
            // A failed close shows the message and keeps the list and selection as they are.
            var r = new EventDispatcher().Dispatch(new AccountEvent(AccountEvent.Close) { AccountId = this.SelectedAccount.Id });
            if (!r.Success)
            {
                PopUpUtil.Error(r.Msg);
                return;
            }

            this.previousSelectedAccountId = this.SelectedAccount.Id;
            refreshList();
        }

        public void DoChangePass()
        {
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            AccountChangePassViewModel vm = new AccountChangePassViewModel();
            vm.AccountId = SelectedAccount.Id;
            vm.AccountName = SelectedAccount.Name;
            AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
        }

        /// <summary>
        /// Reassigning SelectedAccount after the reload runs its setter again, which fetches fresh
        /// roles and permissions and updates the button states.
        /// </summary>
        private void refreshList()
        {
            LoadData();
            SelectedAccount = findAccountFromList(previousSelectedAccountId);
        }
    }
}
