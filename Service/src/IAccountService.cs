/*
 * Declares account operations: lookup by name or id, listing, creation with roles given either as
 * checkbox items or as one string, role updates, opening, closing, password changes and a boolean
 * login check. Changes take an op string, and some also take a refId.
 */
using System.Collections.Generic;
using Dto;
using Dao;

namespace Service
{
    public interface IAccountService
    {
        AccountDto getAccountByName(string accountName);
        AccountDto getAccountById(string id);

        void updateAccountRoles(string accountId,IList<RoleCheckBoxItem> roles, string op, string refId);

        IList<AccountItem> getAccountItems();

        string createAccount(string userName, string pass, IList<RoleCheckBoxItem> roles, bool isActive,string op, string refId);

        string createAccount(string userName, string pass, string roles, bool isActive, string op, string refId = null);

        void closeAccount(string accountId, string op);

        void openAccount(string accountId, string op);

        void changePassword(string accountId, string newPass, string op);

        bool Login(string accountName, string pass);
    }
}
