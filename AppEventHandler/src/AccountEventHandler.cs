using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Accounts of the account screens: list, open, create, close and reopen, password and roles.
    /// A duplicate name on Create comes back as a fault with the service's message.
    /// </summary>
    public class AccountEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IAccountService accountService { get; set; }
        public IRoleService roleService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            AccountEvent e = Event as AccountEvent;
            AccountEventResult result = new AccountEventResult(EventResult.Result);

            if (Event.getName().Equals(AccountEvent.GetAccountItems))
            {
                result.AccountItems = accountService.getAccountItems();
            }

            if (Event.getName().Equals(AccountEvent.FindById))
            {
                result.Account = accountService.getAccountById(e.AccountId);
            }

            if (Event.getName().Equals(AccountEvent.Open))
            {
                accountService.openAccount(e.AccountId, e.Op);
            }

            if (Event.getName().Equals(AccountEvent.Close))
            {
                accountService.closeAccount(e.AccountId, e.Op);
            }

            // Pass here is the event's own property, the new password.
            if (Event.getName().Equals(AccountEvent.ChangePass))
            {
                accountService.changePassword(e.AccountId, e.Pass, e.Op);
            }

            // The roles checked in RoleList become the account's roles, RefId its linked staff member
            // or referrer. The location (VenderIds) the screen also sends is not kept by the service.
            if (Event.getName().Equals(AccountEvent.Create))
            {
                result.AccountId = accountService.createAccount(e.AccountName, e.Pass, e.RoleList, e.IsActive, e.Op, e.RefId);
            }

            if (Event.getName().Equals(AccountEvent.UpdateRoles))
            {
                accountService.updateAccountRoles(e.AccountId, e.RoleList, e.Op, e.RefId);
            }

            if (Event.getName().Equals(AccountEvent.GetFullPermissions))
            {
                result.PermissionList = roleService.getFullPermissionList();
            }

            if (Event.getName().Equals(AccountEvent.GetAllRoles))
            {
                result.RoleList = roleService.getAllRoles();
            }

            return result;
        }
    }
}
