/*
 * Role administration tab. LoadData fetches the full permission list into pList, then all roles
 * into Roles, through EventDispatcher. Selecting a role rewrites the IsEnabled flag of each shared
 * permission item from that role's comma-separated Permissions string, then republishes the list.
 * Save, enable, disable and delete each dispatch a role event with the current principal's name as
 * Op. Most then call refreshList, which reloads everything and reselects by the remembered role
 * id.
 */
using AppEvent.Event;
using AppEvent.Result;
using Caliburn.Micro;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using AppResource;
using Dto;
using MySchedular.Views;
using MySchedular.Util;
using Common.AppException;

namespace MySchedular.ViewModels
{
    [Export(typeof(RoleTabViewModel))]
    public class RoleTabViewModel : ManagedViewModel<RoleTabView>
    {
        private BindableCollection<AppRoleDto> _roles;
        private AppRoleDto _selectedRole;
        /// <summary>
        /// Id remembered before an action, so refreshList can find the same role among the fresh
        /// objects the reload creates.
        /// </summary>
        private String previousSelectedId;
        /// <summary>
        /// One list of permission items shared by every role; switching roles only rewrites each
        /// item's IsEnabled flag.
        /// </summary>
        public IList<PermissionItem> pList;
        private IList<PermissionItem> _permissions;

        protected override void RefreshView()
        {
            
        }

        //角色列表
        public BindableCollection<AppRoleDto> Roles
        {
            set
            {
                _roles = value;
                NotifyOfPropertyChange(() => Roles);
            }
            get
            {
                return _roles;
            }
        }

        /// <summary>
        /// For a role with Permissions "A,B" and items A, B and C, A and B become enabled and C
        /// disabled. Matching is exact after splitting on commas, so " B" would not match B. A null
        /// role leaves the flags unchanged, and a non-null role needs pList loaded first.
        /// </summary>
        public AppRoleDto SelectedRole
        {
            set
            {
                _selectedRole = value;
                if (_selectedRole != null)
                {
                    foreach (var p in pList)
                    {
                        if (_selectedRole.Permissions != null && _selectedRole.Permissions.Split(',').Contains(p.Key))
                        {
                            p.IsEnabled = true;
                        }
                        else
                        {
                            p.IsEnabled = false;
                        }
                    }
                }

                this.Permissions = pList;
                NotifyOfPropertyChange(() => SelectedRole);
                // The button visibilities depend on the selected role's IsActive, so they are
                // re-announced whenever the selection changes.
                NotifyOfPropertyChange(() => EnableBtnVisible);
                NotifyOfPropertyChange(() => DisableBtnVisible);
            }
            get
            {
                return _selectedRole;
            }
        }

        public IList<PermissionItem> Permissions
        {
            // The same pList instance is reassigned on every selection, so the setter also calls
            // Items.Refresh on the view's Permissions control to redraw the changed flags.
            set
            {
                _permissions = value;
                NotifyOfPropertyChange(() => Permissions);
                ((RoleTabView)this.GetView()).Permissions.Items.Refresh();
            }
            get
            {
                return _permissions;
            }
        }


        /// <summary>
        /// Permissions are loaded before roles because refreshList reselects through the
        /// SelectedRole setter, which walks pList. Roles is replaced by a new collection each time,
        /// which drops any unsaved role added by DoNew.
        /// </summary>
        public void LoadData()
        {
            WaitCursor.Show();
            //权限
            RoleEvent @ep = new RoleEvent(RoleEvent.GetAllPermissions);
            var result = (RoleEventResult)new EventDispatcher().Dispatch(@ep);
            pList = result.Permissions;

            //角色列表
            RoleEvent e = new RoleEvent(RoleEvent.GetAllRoles);
            result = (RoleEventResult)new EventDispatcher().Dispatch(e);
            IList<AppRoleDto> ls = result.Roles;
            BindableCollection<AppRoleDto> roles = new BindableCollection<AppRoleDto>();
            foreach (AppRoleDto r in ls)
            { 
                roles.Add(r);
            }
            Roles = roles;
        }

        /// <summary>
        /// The new role exists only in the local list until DoSave dispatches it.
        /// </summary>
        public void DoNew()
        { 
            var newRole=new AppRoleDto();
            newRole.Name = SchedulerResource.Msg_New_Role;
            newRole.IsActive = true;
            Roles.Add(newRole);
            this.SelectedRole = newRole;
            NotifyOfPropertyChange(() => Roles);
        }

        /// <summary>
        /// Returns a Visibility name as text: Visible only for a selected inactive role.
        /// DisableBtnVisible is the mirror for an active role.
        /// </summary>
        public String EnableBtnVisible
        {
            get {
                if(SelectedRole!=null && !SelectedRole.IsActive)
                    return Visibility.Visible.ToString();
                return Visibility.Hidden.ToString();
            }
        }

        public String DisableBtnVisible
        {
            get {
                if (SelectedRole != null && SelectedRole.IsActive)
                    return Visibility.Visible.ToString();
                return Visibility.Hidden.ToString();
               }
        }

        public Boolean DeleteBtnEnable
        {
            get {
                if (SelectedRole != null)
                    return true;
                return false; 
                }
        }

        //启用
        public void DoEnable()
        {
            // The result of the dispatch is not inspected; the id is remembered and the list
            // reloaded either way.
            EventDispatcher dispatcher = new EventDispatcher();
            IGenericEvent @event = new RoleEvent(RoleEvent.EnableRole) { RoleId = SelectedRole.Id, Op = System.Threading.Thread.CurrentPrincipal.Identity.Name };
            dispatcher.Dispatch(@event);

            this.previousSelectedId = SelectedRole.Id;
            this.refreshList();
        }
        //保存
        public void DoSave()
        {
            if (SelectedRole == null)
                return;

            WaitCursor.Show();

            // Collects the keys of checked items, e.g. A and C checked gives "A,C". With no
            // Permissions list the role gets an empty string.
            var permissionKeys = new List<string>();
            IEventResult result;
            if (Permissions != null)
            { 
                foreach (var p in Permissions)
                {
                    if (p.IsEnabled)
                    {
                        permissionKeys.Add(p.Key.ToString());
                    }
                }
            }
            SelectedRole.Permissions = String.Join(",", permissionKeys);

            // Remembered before dispatch. On failure the method returns before refreshList, so the
            // local edits stay in the list.
            previousSelectedId = SelectedRole.Id;
            EventDispatcher dispatcher = new EventDispatcher();
            IGenericEvent @event = new RoleEvent(RoleEvent.CreateOrUpdateRole) { Role = SelectedRole, Op = System.Threading.Thread.CurrentPrincipal.Identity.Name };
            result=dispatcher.Dispatch(@event);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            PopUpUtil.Info(SchedulerResource.Msg_RoleTab_Saved);

            refreshList();
        }

        //删除
        public void DoDelete()
        {
           // previousSelectedId is left as it was, so the reload reselects the last remembered
           // role, or nothing if that id is no longer listed.
           EventDispatcher dispatcher = new EventDispatcher();
            IGenericEvent @event = new RoleEvent(RoleEvent.DeleteRole) { RoleId = SelectedRole.Id, Op = System.Threading.Thread.CurrentPrincipal.Identity.Name };
            dispatcher.Dispatch(@event);

            this.refreshList();
        }

        //停用
        public void DoDisable()
        {
            // Only AccountException is caught and shown; any other exception from the dispatch
            // propagates.
            try
            {
                WaitCursor.Show();
                EventDispatcher dispatcher = new EventDispatcher();
                IGenericEvent @event = new RoleEvent(RoleEvent.DisableRole) { RoleId = SelectedRole.Id, Op = System.Threading.Thread.CurrentPrincipal.Identity.Name };
                dispatcher.Dispatch(@event);

                this.previousSelectedId = SelectedRole.Id;
                this.refreshList();
            }
            catch (AccountException ex)
            {
                PopUpUtil.Error(ex.Message);
            }
        }

        /// <summary>
        /// Linear search by Id; null when Roles is unset or no role matches.
        /// </summary>
        private AppRoleDto findItemFromList(String id)
        {
            if (this.Roles == null)
                return null;
            foreach (AppRoleDto role in this.Roles)
            {
                if (role.Id.Equals(id))
                    return role;
            }
            return null;
        }

        /// <summary>
        /// Reload first, then reselect, so the selection points at an object from the new
        /// collection.
        /// </summary>
        private void refreshList()
        {
            LoadData();
            this.SelectedRole = this.findItemFromList(this.previousSelectedId);
        }
    }
}
