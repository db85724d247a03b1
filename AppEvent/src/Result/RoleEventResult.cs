/*
 * Holds the reply to a role request: a permission list, a role list, a single role and a role id.
 * Each stays null until set.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class RoleEventResult : EventResult<RoleEventResult> {
      #region Constructor
      public RoleEventResult() { }
      public RoleEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public IList<PermissionItem> Permissions { get; set; }
      public IList<AppRoleDto> Roles { get; set; }
      /// <summary>
      /// Holds one role, while Roles holds a list of them.
      /// </summary>
      public AppRoleDto role { get; set; }
      public string roleId { get; set; }
      #endregion Properties
   }
}
