/*
 * Reply to account events, where each field is filled only by its matching event: AccountItems by
 * GetAccountItems, Account by FindById, AccountId by Create, and RoleList and PermissionList by
 * the role lookups; the rest stay null.
 */
using System.Collections.Generic;
using AppEvent.Event;
using Dto;

namespace AppEvent.Result {
   [System.Serializable]
   public class AccountEventResult : EventResult<AccountEventResult> {
      #region Constructor
      public AccountEventResult() { }
      public AccountEventResult(string eventName) : base(eventName) { }
      #endregion Constructor

      #region Properties
      public AccountDto Account { get; set; }
      public string AccountId { get; set; }
      public IList<AccountItem> AccountItems { get; set; }
      public IList<AppRoleDto> RoleList { get; set; }
      public IList<PermissionItem> PermissionList { get; set; }
      #endregion Properties
   }
}
