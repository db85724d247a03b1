using Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dto {
  /// <summary>
  /// Login account with permissions, roles and an optional link to a resource or a customer.
  /// </summary>
  [Serializable]
  public class AccountDto
    : IdentifiableDto {
    /// <summary>
    /// Display name
    /// </summary>
    public string Name { get; set; }

    /// <summary>
    /// Unique login name
    /// </summary>
    public string Alias { get; set; }

    public string RefId { get; set; }

    public DateTime? LastLogin { get; set; }

    public bool IsActive { get; set; }
    /// <summary>
    /// Source IP
    /// </summary>
    public string SourceIp { get; set; }

    /// <summary>
    /// Time zone id (Windows or IANA) the account's times are shown in
    /// </summary>
    public string TimeZone { get; set; }

    /// <summary>
    /// Vender for login
    /// </summary>
    public VenderCfgDto Vender { get; set; }

    /// <summary>
    /// Permission array
    /// </summary>
    public IList<PermissionItem> PermissionList { get; set; }

    /// <summary>
    /// Returns the keys of every item whether enabled or not. It is an empty array when
    /// PermissionList is null.
    /// </summary>
    public string[] PermissionListAsArray
    {
      get {
        IList<string> keys = new List<string>();
        if (PermissionList != null) {
          foreach (PermissionItem item in PermissionList) {
            keys.Add(item.Key);
          }
        }
        return keys.ToArray<string>();
      }
    }

    public IList<AppRoleDto> RoleList { get; set; }

    /// <summary>
    /// Exact, case-sensitive match on the role Name. A role with a null Name throws here.
    /// </summary>
    public bool hasRole(String roleName)
    {
      if (RoleList == null)
        return false;

      foreach (AppRoleDto role in RoleList) {
        if (role.Name.Equals(roleName))
          return true;
      }
      return false;
    }

    /// <summary>
    /// The first item whose key equals the enum name decides, even if later items repeat the key. A
    /// missing key gives false.
    /// </summary>
    public bool hasPermission(Permission p)
    {
      if (PermissionList == null)
        return false;

      foreach (PermissionItem pe in PermissionList) {
        if (pe.Key.Equals(p.ToString())) {
          return pe.IsEnabled;
        }
      }
      return false;
    }

    public bool hasPermission(String p)
    {
      if (PermissionList == null)
        return false;

      foreach (PermissionItem pe in PermissionList) {
        if (pe.Key.Equals(p)) {
          return pe.IsEnabled;
        }
      }
      return false;
    }

    /// <summary>
    /// If this account associated with a resource, this will be set
    /// and the stuff like name etc will be set also
    /// </summary>
    public ResourceInfoDto MyResource { get; set; }

    /// <summary>
    /// If this account associated with a customer, 
    /// </summary>
    public CustRefDto CustRef { get; set; }

    /// <summary>
    /// For display
    /// </summary>
    public string RefStr
    {
      // A linked resource takes precedence over a linked customer. With neither, a fixed no-link
      // text is shown.
      get {
        if (MyResource != null)
          return MyResource.Display;
        if (CustRef != null)
          return CustRef.Desc;
        return "无关联项";
      }
    }

    public string StatusStr
    {
      get {
        if (!IsActive)
          return AppResource.SchedulerResource.C_Inactive;
        return AppResource.SchedulerResource.C_Active;
      }
    }

    public string LastLoginStr
    {
      get {
        if (LastLogin.HasValue)
          return LastLogin.ToString();
        return "";
      }
    }

    /// <summary>
    /// The precedence is the reverse of RefStr: customer name first, then resource name, then the
    /// account's own Name.
    /// </summary>
    public string NameAsDisplay
    {
      get {
        if (CustRef != null)
          return CustRef.Name;
        if (MyResource != null)
          return MyResource.Name;
        return Name;
      }
    }

    /// <summary>
    /// True only when the account is linked to neither a resource nor a customer.
    /// </summary>
    public bool IsNormalUser
    {
      get { return MyResource == null && CustRef == null; }
    }

    public string VenderId { get; set; }
  }
}
