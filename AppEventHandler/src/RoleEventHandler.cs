using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Roles of the role tab: list, save, enable, disable and delete, and the permission list.
    /// </summary>
    public class RoleEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IRoleService roleService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            RoleEvent e = Event as RoleEvent;
            RoleEventResult result = new RoleEventResult(EventResult.Result);

            if (Event.getName().Equals(RoleEvent.GetAllPermissions))
            {
                result.Permissions = roleService.getFullPermissionList();
            }

            if (Event.getName().Equals(RoleEvent.GetAllRoles))
            {
                result.Roles = roleService.getAllRoles();
            }

            // A role whose Id is not stored yet is created under it, otherwise it is updated.
            if (Event.getName().Equals(RoleEvent.CreateOrUpdateRole))
            {
                result.roleId = roleService.CreateOrUpdateRole(e.Role, e.Op);
            }

            if (Event.getName().Equals(RoleEvent.DeleteRole))
            {
                roleService.deleteRoleById(e.RoleId);
            }

            if (Event.getName().Equals(RoleEvent.EnableRole))
            {
                roleService.enableRole(e.RoleId, e.Op);
            }

            if (Event.getName().Equals(RoleEvent.DisableRole))
            {
                roleService.disableRole(e.RoleId, e.Op);
            }

            return result;
        }
    }
}
