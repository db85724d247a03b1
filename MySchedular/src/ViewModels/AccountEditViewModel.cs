/*
 * Backs the account edit dialog, which either adds a new account or changes an existing account's
 * roles, location and associated item. LoadData must run before Account is assigned. LoadData
 * fills Locations and selects the first one, and the Account setter then builds the role rows,
 * picks the account's location and restores its associated item. Choosing a location rebuilds the
 * associated items from that location's resources plus all customer references, and each Roles
 * assignment recomputes which permissions the enabled roles grant. DoSave checks its input,
 * dispatches a create or role-update event and sets Saved before closing, so the caller knows
 * whether to reload.
 */
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using MySchedular.Views;
using MySchedular.Com;
using Dto;
using MySchedular.Util;
using AppResource;
using AppEvent.Event;
using AppEvent.Result;
using Common;
using Common.Util;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(AccountEditViewModel))]
    public class AccountEditViewModel : ManagedViewModel<AccountEditView>
    {
        private string _displayName = SchedulerResource.DisplayName_Account;
        private IList<PermissionItem> _permissions;
        private IList<RoleItemViewModel> _roles;
        private RoleCheckBoxItem _selectedRole;
        /// <summary>
        /// Set only after a create or update succeeds; AccountTabViewModel reads it after the
        /// dialog closes to decide whether to reload its list.
        /// </summary>
        public bool Saved = false;
        /// <summary>
        /// Chooses the DoSave path: when adding, the name and password are checked and a Create
        /// event is sent; otherwise an UpdateRoles event is sent.
        /// </summary>
        public bool IsAdding;
        private AccountDto _account;
        List<ComboBoxListItem> _locations;
        public ComboBoxListItem _selectedLocation;
        List<ComboBoxListItem> _assoItems;
        ComboBoxListItem _selectedAssoItem;

        public override string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }
        protected override void RefreshView()
        {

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

        public IList<RoleItemViewModel> Roles
        {
            get
            {
                return _roles;
            }
            set
            {
                _roles = value;
                NotifyOfPropertyChange(() => Roles);
                // Every assignment recomputes Permissions, which costs one more dispatch for the
                // full permission list.
                RefreshPermissions();
            }
        }

        public RoleCheckBoxItem SelectedRole
        {
            get
            {
                return _selectedRole;
            }
            set
            {
                _selectedRole = value;
                NotifyOfPropertyChange(() => SelectedRole);
            }
        }

        public AccountDto Account
        {
            get
            {
                return _account;
            }
            set
            {
                this._account = value;
                // A null account only raises the change notification and skips all the lookups
                // below.
                if (value == null)
                {
                    NotifyOfPropertyChange(() => Account);
                    return;
                }
                WaitCursor.Show();
                // Every role in the system becomes a row, and only the roles the account already
                // holds start enabled.
                IList<AppRoleDto> roles = ((AccountEventResult)new EventDispatcher().Dispatch(new AccountEvent(AccountEvent.GetAllRoles))).RoleList;
                List<RoleItemViewModel> tmp = new List<RoleItemViewModel>();
                foreach (AppRoleDto r in roles)
                {
                    RoleCheckBoxItem item = r.TranslateTo<RoleCheckBoxItem>();
                    if (this._account.hasRole(r.Name))
                    {
                        item.IsEnabled = true;
                    }
                    RoleItemViewModel roleItemVM = new RoleItemViewModel();
                    roleItemVM.Role = item;
                    roleItemVM.Model = this;
                    tmp.Add(roleItemVM);
                }
                Roles = tmp;
                NotifyOfPropertyChange(() => Account);
                // Needs LoadData to have filled _locations first. A match goes through the
                // SelectedLocation setter, which rebuilds AssoItems and resets the associated
                // choice to its first entry.
                foreach (ComboBoxListItem item in this._locations)
                {
                    if (item.Id.Equals(_account.VenderId))
                    {
                        SelectedLocation = item;
                        break;
                    }
                }
                //  associated item
                if (AssoItems != null && AssoItems.Count > 0)
                {
                    // Runs after the location is chosen because that setter resets the choice. It
                    // falls back to the first entry, the None item, when RefId is empty or matches
                    // nothing.
                    ComboBoxListItem selectedItem = AssoItems[0];
                    if (!string.IsNullOrEmpty(value.RefId))
                    {
                        foreach (ComboBoxListItem item in this._assoItems)
                        {
                            if (item.Id.Equals(value.RefId))
                            {
                                selectedItem = item;
                                break;
                            }
                        }
                    }
                    SelectedAssoItem = selectedItem;
                }
            }
        }

        public List<ComboBoxListItem> Locations
        {
            get
            {
                return this._locations;
            }
            set
            {
                this._locations = value;
                NotifyOfPropertyChange(() => Locations);
            }
        }

        public ComboBoxListItem SelectedLocation
        {
            get
            {
                return _selectedLocation;
            }
            set
            {
                _selectedLocation = value;
                // While no account is set, as during LoadData, only the selection changes. Once an
                // account is set, its VenderId follows the chosen location.
                if (_account != null)
                {
                    _account.VenderId = _selectedLocation.Id;
                }
                NotifyOfPropertyChange(() => SelectedLocation);
                WaitCursor.Show();

                var r = (ColumnEventResult)new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.FindAllByVenderId) { VenderId = SelectedLocation.Id });
                List<ComboBoxListItem> assoList = new List<ComboBoxListItem>();
                //  first one is empty
                assoList.Add(new ComboBoxListItem { Id = "", Display = SchedulerResource.C_None });
                //  resource
                if (r.Items != null)
                    foreach (ResourceItem item in r.Items)
                    {
                        // Only resources whose VenderId equals the selected location are kept,
                        // even though the query already asked for that id.
                        if (SelectedLocation.Id.Equals(item.VenderId))
                        {
                            assoList.Add(new ComboBoxListItem { Id = item.Id, Display = "[雇员]" + item.Display });
                        }
                    }
                //  cust ref
                var cstAssoResult = (CustRefEventResult)new EventDispatcher().Dispatch(new CustRefEvent(CustRefEvent.GetAll));
                if (cstAssoResult.CustRefs != null)
                    foreach (CustRefDto cr in cstAssoResult.CustRefs)
                    {
                        // Customer references are added with no location filter, so every location
                        // lists all of them.
                        assoList.Add(new ComboBoxListItem { Id = cr.Id, Display = "[推荐人]" + cr.NameAndWork });
                    }
                AssoItems = assoList;
                // Resets the choice to the None entry. When the account has a RefId, the Account
                // setter replaces this choice afterwards.
                SelectedAssoItem = assoList[0];
            }
        }

        public List<ComboBoxListItem> AssoItems
        {
            get
            {
                return this._assoItems;
            }
            set
            {
                this._assoItems = value;
                NotifyOfPropertyChange(() => AssoItems);
            }
        }

        public ComboBoxListItem SelectedAssoItem
        {
            get
            {
                return _selectedAssoItem;
            }
            set
            {
                _selectedAssoItem = value;
                NotifyOfPropertyChange(() => SelectedAssoItem);
            }
        }

        public void LoadData()
        {
            List<ComboBoxListItem> venders = new List<ComboBoxListItem>();
            // Users with the ColumnEvent permission can pick from every configured vendor. Other
            // users get only their own vendor, a list with one entry.
            if (this.HasPermission(Permission.ColumnEvent))
            {
                var venderCfgResult = (VenderCfgEventResult)new EventDispatcher().Dispatch(new VenderCfgEvent(VenderCfgEvent.GetAll));
                foreach (VenderCfgDto vc in venderCfgResult.Items)
                {
                    venders.Add(new ComboBoxListItem { Id = vc.Id, Display = vc.Name });
                }
            }
            else
            {
                venders.Add(new ComboBoxListItem { Id = CurrentUser.Vender.Id, Display = CurrentUser.Vender.Name });
            }
            this.Locations = venders;
            // Selecting the first entry runs the association lookup for that location.
            this.SelectedLocation = venders[0];
        }

        public void DoSave()
        {
            string pass = "", pass1 = "";
            WaitCursor.Show();
            if (this.IsAdding)
            {
                // When adding, the trimmed name needs at least four characters; for example "abc "
                // trims to "abc", which has 3, and is rejected.
                if (string.IsNullOrEmpty(Account.Name) || Account.Name.Trim().Length < 4)
                {
                    PopUpUtil.Error(SchedulerResource.ErrMsg_Account_AccountName);
                    return;
                }
            }
            if (this.IsAdding)
            {
                //  validate pass
                pass = ((AccountEditView)this.GetView()).PassOne.Password;
                pass1 = ((AccountEditView)this.GetView()).PassTwo.Password;
                if (string.IsNullOrEmpty(pass) || pass.Length < 5 || string.IsNullOrEmpty(pass1) || pass1.Length < 5
                    || !pass.Equals(pass1))
                {
                    PopUpUtil.Error(SchedulerResource.ErrMsg_Account_Password);
                    return;
                }
            }
            // Every role row is sent, enabled or not, so the receiver gets the whole set with each
            // item's IsEnabled flag.
            List<RoleCheckBoxItem> roleList = new List<RoleCheckBoxItem>();
            foreach (RoleItemViewModel r in this.Roles)
            {
                roleList.Add(r.Role);
            }
            if (this.IsAdding)
            {
                // On success, the returned id is stored on Account.
                var result = (AccountEventResult)new EventDispatcher().Dispatch(new AccountEvent(AccountEvent.Create) { AccountName = Account.Name, VenderIds = SelectedLocation.Id, Pass = pass, RoleList = roleList,
                    IsActive = Account.IsActive, RefId = this._selectedAssoItem.Id});
                if (result.Success)
                {
                    Account.Id = result.AccountId;
                }
                else
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
            }
            else
            {
                // A failed update shows its message and keeps the dialog open without setting Saved.
                var result = (AccountEventResult)new EventDispatcher().Dispatch(new AccountEvent(AccountEvent.UpdateRoles) { AccountId = Account.Id, RoleList = roleList,  RefId = this._selectedAssoItem.Id, VenderIds = SelectedLocation.Id });
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
            }
            // Saved is set before closing so the opener can read it once the modal dialog returns.
            this.Saved = true;
            TryClose();
        }

        public void DoCancel()
        {
            TryClose();
        }
        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Both keys are checked separately: Escape cancels and Return saves.
            if (e.Key.Equals(Key.Escape))
            {
                this.DoCancel();
            }
            if (e.Key.Equals(Key.Return))
            {
                this.DoSave();
            }
        }
        public bool IsEnabled
        {
            get
            {
                // Mirrors IsAdding, so it is true only while adding a new account.
                return IsAdding;
            }
        }

        public void RefreshPermissions()
        {
            WaitCursor.Show();
            // Fetches the full permission list again and marks each permission granted when any
            // enabled role has it.
            IList<PermissionItem> newPermissions = ((AccountEventResult)new EventDispatcher().Dispatch(new AccountEvent(AccountEvent.GetFullPermissions))).PermissionList;

            foreach (PermissionItem p in newPermissions)
            {
                foreach (RoleItemViewModel r in this._roles)
                {
                    // For example, with roles A (enabled, lacks p) and B (enabled, has p), A sets
                    // p to false, then B sets it to true and the loop stops. With no roles at all,
                    // p keeps the flag it was returned with.
                    if (r.IsEnabled && r.Role.hasPermission(p.Key))
                    {
                        p.IsEnabled = true;
                        break;
                    }
                    else
                    {
                        p.IsEnabled = false;
                    }
                }
            }
            Permissions = newPermissions;
        }
    }
}
