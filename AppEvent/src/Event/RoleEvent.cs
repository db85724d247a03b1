/*
 * Carries a role request: listing permissions, roles or active roles, reading a role by id,
 * creating or updating an AppRoleDto, enabling, disabling or deleting roles, and updating the
 * permissions of active roles. Results come back as RoleEventResult, and getSyncEvents returns an
 * empty list.
 */
using System;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class RoleEvent : BaseEvent<RoleEvent>
    {
        public static String GetAllPermissions = "RoleEvent.GetAllPermissions";
        public static String DeleteRole = "RoleEvent.DeleteRole";
        public static String DisableRole = "RoleEvent.DisableRole";
        public static String GetAllRoles = "RoleEvent.GetAllRoles";
        public static String GetAllActiveRoles = "RoleEvent.GetAllActiveRoles";
        public static String EnableRole = "RoleEvent.EnableRole";
        public static String FindById = "RoleEvent.FindById";
        public static String CreateOrUpdateRole = "RoleEvent.CreateOrUpdateRole";
        public static String UpdateActiveRolesPermission = "RoleEvent.UpdateActiveRolesPermission";

        /// <summary>
        /// permission and RoleIds are each a single string, so RoleIds carries all of its ids in
        /// one value despite its plural name.
        /// </summary>
        public string permission;
        public string RoleId { get; set; }
        public AppRoleDto Role { get; set; }
        public string RoleIds;

        public RoleEvent()
        {
        }

        public RoleEvent(String eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new RoleEventResult(RoleEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new RoleEventResult(RoleEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[] { };
        }
    }
}
