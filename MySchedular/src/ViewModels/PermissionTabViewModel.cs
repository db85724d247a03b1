/*
 * Fetches the full permission list through the event dispatcher and exposes it as the bindable
 * Permissions property. LoadData fills that list, and the change notification lets the bound view
 * refresh.
 */
using AppEvent.Result;
using Caliburn.Micro;
using Dto;
using MySchedular.Util;
using MySchedular.Views;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels
{
    [Export(typeof(PermissionTabViewModel))]
    public class PermissionTabViewModel : ManagedViewModel<RoleTabView>
    {
        public IList<PermissionItem> pList = null;
        protected override void RefreshView()
        {
        }

        IList<PermissionItem> _permissions;
        public IList<PermissionItem> Permissions
        {
            get { return _permissions; }
            set
            {
                _permissions = value;
                NotifyOfPropertyChange(() => Permissions);
            }
        }

        public void LoadData()
        {
            WaitCursor.Show();
            // Dispatches with null as the second argument and casts the returned result to
            // RoleEventResult so its Permissions list can be read.
            RoleEventResult result = (RoleEventResult)new EventDispatcher().Dispatch(new AppEvent.Event.RoleEvent(AppEvent.Event.RoleEvent.GetAllPermissions), null);
            Permissions = result.Permissions;
        }
    }
}
