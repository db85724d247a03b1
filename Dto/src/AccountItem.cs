using System;
using Common;

namespace Dto {
  /// <summary>
  /// Flat account row for lists. Permissions and Roles are single strings here, not the lists
  /// AccountDto carries.
  /// </summary>
  [Serializable]
  public class AccountItem
    : IdentifiableDto {
    public string Name { get; set; }
    public string Alias { get; set; }
    public DateTime? LastLogin { get; set; }
    public DateTime Timestamp { get; set; }
    public bool IsActive { get; set; }
    public string SourceIp { get; set; }

    /// <summary>
    /// My resource
    /// </summary>
    public string RefId { get; set; }


    /// <summary>
    /// If account associated with a customer
    /// </summary>
    public string AssoItem { get; set; }

    public string VenderId { get; set; }


    /// <summary>
    /// Yes/no label for the IsActive column.
    /// </summary>
    public string IsActiveLabel
    {
      get {
        if (!IsActive)
          return AppResource.SchedulerResource.C_NO;
        return AppResource.SchedulerResource.C_YES;
      }
    }

    /// <summary>
    /// String getted from the joining with VenderCfgDto
    /// </summary>
    public string VenderName { get; set; }

    public string Permissions { get; set; }

    public string Roles { get; set; }
  }
}
