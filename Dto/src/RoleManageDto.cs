/*
 * Permission entries, and a role whose Permissions text holds a comma-separated list of ids.
 */
using System;
using System.Linq;

namespace Dto {
  [Serializable]
    public class PermissionItem
  {
    public String Key { get; set; }

    public String Description { get; set; }

    public String KeyLabel { get; set; }

    public bool IsEnabled { get; set; }
  }


  [Serializable]
    public class RoleCheckBoxItem : IdentifiableDto
  {
    public String Name { get; set; }
    public String Permissions { get; set; }
    public String Description { get; set; }
    public bool IsEnabled { get; set; }
    public bool IsActive { get; set; }
    public bool hasPermission(string permissionId) {
      if (String.IsNullOrEmpty(Permissions)) {
        return false;
      }
      // Exact token match with no trimming: "a, b" matches "a" and " b" but not "b".
      return Permissions.Split(',').Contains(permissionId);
    }
  }
}
