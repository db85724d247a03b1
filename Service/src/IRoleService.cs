/*
 * Declares role management on AppRoleDto: listing all or enabled roles, creating, updating,
 * enabling, disabling and deleting them, and reading either the full permission list or the
 * permissions of given roles.
 */
using Dto;
using System;
using System.Collections.Generic;

namespace Service
{
    public interface IRoleService
    {
	
        IList <AppRoleDto>  getEnabledRoles();

        IList <AppRoleDto>  getAllRoles();

        AppRoleDto getRoleById(String id);

        void deleteRoleById(string id);

        string createRole(AppRoleDto role, string op);

        String CreateOrUpdateRole(AppRoleDto role, string op);
		
        void updateRole(AppRoleDto role, string op);

        void enableRole(string roleId, string op);
        void disableRole(string roleId, string op);

        IList<PermissionItem> getFullPermissionList();

        IList<PermissionItem> getPermissionsByRoles(IList<AppRoleDto> list);

    }
}
