/*
 * Reads and writes AppRole rows through roleDao, translating them to AppRoleDto on the way out,
 * and logs each change through the inherited logger with the role's Id as its reference. Create,
 * update, enable and disable each stamp the operator and the time before saving, while deleting,
 * updating or toggling an unknown id does nothing. Permissions are handled only as text: the full
 * list comes from PermisionName, and a role's set comes from splitting its stored string on
 * commas.
 */
using System;
using System.Collections.Generic;
using Dao;
using Dto;
using Common.Util;
using Common;

namespace Service
{
    /// <summary>
    /// Roles keep their permissions as one comma-separated string of PermisionName names.
    /// </summary>
    public class RoleService : BaseService, IRoleService
    {
        /// <summary>
        /// Must be set before any call.
        /// </summary>
        public IAppRoleDao roleDao { get; set; }

        public IList<AppRoleDto> getEnabledRoles()
        {
            IList<AppRoleDto> result = new List<AppRoleDto>();
            foreach (AppRole r in roleDao.List())
            {
                // Inactive roles are skipped; the order is whatever roleDao.List returns.
                if (r.IsActive)
                    result.Add(r.TranslateTo<AppRoleDto>());
            }
            return result;
        }

        public IList<AppRoleDto> getAllRoles()
        {
            IList<AppRoleDto> result = new List<AppRoleDto>();
            foreach (AppRole r in roleDao.List())
            {
                result.Add(r.TranslateTo<AppRoleDto>());
            }
            return result;
        }

        public AppRoleDto getRoleById(String id)
        {
            AppRole r = roleDao.Get(id);
            // An unknown id yields null rather than a fault.
            if (r == null) return null;
            return r.TranslateTo<AppRoleDto>();
        }

        public void deleteRoleById(string id)
        {
            AppRole r = roleDao.Get(id);
            if (r != null)
            {
                roleDao.Delete(r);
                // The entry is written after Delete returns and carries no operator.
                logger.Info("Role " + r.Name + " is deleted.", r.Id, null);
            }
        }

        public string createRole(AppRoleDto role, string op)
        {
            AppRole r = new AppRole();
            r.PopulateWith(role);
            // An empty Id gets a new ShortGuid; a given Id is kept, which lets CreateOrUpdateRole
            // create a role under the Id it was handed.
            if (String.IsNullOrEmpty(r.Id))
                r.Id = ShortGuid.NewGuid();
            // Set after copying from the dto, so any creation stamp the dto carried is replaced.
            r.CreatedAt = DateTime.Now;
            r.CreatedBy = op;
            roleDao.Save(r);
            logger.Info("Role " + r.Name + " is created.", r.Id, op);
            return r.Id;
        }

        /// <summary>
        /// Updates when a role with the dto's Id exists, otherwise creates it under that Id.
        /// </summary>
        public String CreateOrUpdateRole(AppRoleDto role, string op)
        {
            // An empty Id goes straight to createRole, which then generates one.
            if (!String.IsNullOrEmpty(role.Id) && roleDao.Get(role.Id) != null)
            {
                updateRole(role, op);
                return role.Id;
            }
            return createRole(role, op);
        }

        public void updateRole(AppRoleDto role, string op)
        {
            AppRole r = roleDao.Get(role.Id);
            if (r != null)
            {
                // Only name, description, permissions and the active flag are copied; the creation
                // stamp stays as stored.
                r.Name = role.Name;
                r.Description = role.Description;
                r.Permissions = role.Permissions;
                r.IsActive = role.IsActive;
                r.UpdatedAt = DateTime.Now;
                r.UpdatedBy = op;
                roleDao.Update(r);
                logger.Info("Role " + r.Name + " is updated.", r.Id, op);
            }
        }

        public void enableRole(string roleId, string op)
        {
            setActive(roleId, true, op);
        }

        public void disableRole(string roleId, string op)
        {
            setActive(roleId, false, op);
        }

        private void setActive(string roleId, bool isActive, string op)
        {
            // An unknown id changes nothing and writes no log entry.
            AppRole r = roleDao.Get(roleId);
            if (r != null)
            {
                r.IsActive = isActive;
                r.UpdatedAt = DateTime.Now;
                r.UpdatedBy = op;
                roleDao.Update(r);
                logger.Info("Role " + r.Name + (isActive ? " is enabled." : " is disabled."), r.Id, op);
            }
        }

        /// <summary>
        /// One item per PermisionName, none enabled; the Key is the name a role stores.
        /// </summary>
        public IList<PermissionItem> getFullPermissionList()
        {
            IList<PermissionItem> result = new List<PermissionItem>();
            // Enum.GetValues lists the members in order of their underlying values.
            foreach (PermisionName p in Enum.GetValues(typeof(PermisionName)))
            {
                // ToString gives the member's name, the same text a role stores, so these keys
                // compare directly with the split names.
                PermissionItem item = toPermissionItem(p.ToString());
                item.IsEnabled = false;
                result.Add(item);
            }
            return result;
        }

        /// <summary>
        /// Each stored name becomes one enabled item, in the order first met; names granted by
        /// several roles appear once.
        /// </summary>
        public IList<PermissionItem> getPermissionsByRoles(IList<AppRoleDto> list)
        {
            IList<PermissionItem> result = new List<PermissionItem>();
            if (list == null) return result;
            List<string> keys = new List<string>();
            foreach (AppRoleDto role in list)
            {
                if (role == null || String.IsNullOrEmpty(role.Permissions)) continue;
                // Names are not trimmed, so the stored text must have no spaces around its commas:
                // "A, B" gives the key " B".
                foreach (string key in role.Permissions.Split(','))
                {
                    // Roles holding "A,B" and "B,C" give A, B and C, with B only once; the empty
                    // piece left by ",," or a trailing comma is skipped.
                    if (String.IsNullOrEmpty(key) || keys.Contains(key)) continue;
                    keys.Add(key);
                    PermissionItem item = toPermissionItem(key);
                    item.IsEnabled = true;
                    result.Add(item);
                }
            }
            return result;
        }

        /// <summary>
        /// Label and description are the name itself, since no localized text exists per
        /// permission.
        /// </summary>
        private PermissionItem toPermissionItem(string key)
        {
            PermissionItem item = new PermissionItem();
            item.Key = key;
            item.KeyLabel = key;
            item.Description = key;
            return item;
        }
    }
}
