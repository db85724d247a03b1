/*
 * Manages login accounts through accountDao. createAccount and changePassword store a fresh salt
 * and the salted SHA-1 hash, and Login recomputes that hash to check a password. An account's
 * roles live in its Permissions field as a comma-joined string of role ids: roleItemsToStr writes
 * it, and getRoleListByAccountId reads it back through roleService. getAccountById then builds a
 * DTO carrying those roles and the permissions derived from them. Listings run the raw baseQry and
 * map each row by column position in QryToItems, so the query and the mapper must keep the same
 * column order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dao;
using Dao.Generic;
using Dto;
using Common.Util;
using Common;
using Common.AppException;
using AppResource;
using System.Data;

namespace Service
{
    public class AccountService : BaseService, IAccountService
    {
        /// <summary>
        /// Both DAO and role service are injected through settable properties and used without null
        /// checks, so they must be assigned before any method runs.
        /// </summary>
        public IAccountDao accountDao { get; set; }
        public IRoleService roleService
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps only enabled items, in list order. For example, A (enabled), B (disabled) and C
        /// (enabled) give "A,C". A null or all-disabled list gives an empty string.
        /// </summary>
        private string roleItemsToStr(IList<RoleCheckBoxItem> roles)
        {
            IList<string> li = new List<string>();
            if (roles != null) {
                foreach (RoleCheckBoxItem role in roles)
                {
                    if (role.IsEnabled)
                    {
                        li.Add(role.Id);
                    }
                }
            }
            return string.Join(",", li);
        }

        public AccountDto getAccountByName(String accountName)
        {
            Account a = this.accountDao.GetByName(accountName);
            // The name lookup only yields the Id; re-reading by Id lets getAccountById attach
            // roles and permissions. Returns null for an unknown name.
            return a == null ? null : this.getAccountById(a.Id);
        }

        public AccountDto getAccountById(String id)
        {
            Account a = accountDao.Get(id);
            if (a == null) return null;
            AccountDto ad = a.TranslateTo<AccountDto>();
            // Permissions depend on the resolved roles, so this line must run before the next.
            ad.RoleList = this.getRoleListByAccountId(id);
            ad.PermissionList = roleService.getPermissionsByRoles(ad.RoleList);
            return ad;
        }

        /// <summary>
        /// Replaces the stored role string as a whole rather than merging with it. An unknown
        /// accountId changes nothing and raises nothing.
        /// </summary>
        public void updateAccountRoles(String accountId, IList<RoleCheckBoxItem> roles, String op, String refId)
        {
            Account a = accountDao.Get(accountId);
            if (a != null)
            {
                a.Permissions = this.roleItemsToStr(roles);                
                a.RefId = refId;
                a.UpdatedAt = DateTime.Now;
                a.UpdatedBy = op;
                accountDao.Update(a);
            }
        }

        /// <summary>
        /// Indexes follow baseQry: 0 Id, 1 name, 2 createdat, 3 updatedat, 4 lastlogin, 5 isactive,
        /// 7 sourceip.
        /// </summary>
        private IList<AccountItem> QryToItems(IList<Object[]> qry)
        {
            IList<AccountItem> items = new List<AccountItem>();
            foreach (Object[] p in qry)
            {
                AccountItem ai = new AccountItem();
                ai.Id = p[0] as String;
                ai.Name = p[1] as String;
                // Shows the last update time, falling back to the creation time for an account
                // never updated.
                ai.Timestamp = p[3] != null ? (DateTime)p[3] : (DateTime)p[2];
                if(p[4] != null)
                    ai.LastLogin = (DateTime) p[4];
                int isActive = 0;
                // isactive is read as text. "1" gives true, while "0" or any non-integer text
                // leaves 0 and gives false. A null value throws on ToString.
                Int32.TryParse(p[5].ToString(), out isActive);
                ai.IsActive = isActive>0;
                ai.SourceIp = p[7] as string;
                items.Add(ai);
            }
            return items;
        }

        public IList<AccountItem> getAccountItems()
        {
            // baseQry ends in a space, so the appended where clause joins cleanly. Rows come back
            // sorted by name.
            String qry = this.baseQry
                + "where 1=1 order by a.name";
            return this.QryToItems(accountDao.QueryList(qry, null));
        }

        public string createAccount(String userName, String pass, IList<RoleCheckBoxItem> roles, bool isActive, String op, String refId)
        {
            return this.createAccount(userName, pass, this.roleItemsToStr(roles), isActive, op, refId);
        }

        [UnitOfWork]
        public string createAccount(String userName, String pass, String roles, bool isActive, String op, String refId = null)
        {
            // The name check comes first; a ConstraintException from Save is also turned into
            // DupAccountNameException, so a duplicate can surface as either exception.
            AccountDto accountDto = this.getAccountByName(userName);
            if (accountDto != null)
                throw new Exception(SchedulerResource.ErrMsg_Account_NameExist + "[" + userName + "]");
            Account a = new Account();
            // Names are stored in lower case.
            a.Name = userName.ToLower();
            a.PassSalt = AppUtil.CreateSalt();
            // Login must hash with this same salt to match.
            a.Pass = AppUtil.HashStringSHA1(pass, a.PassSalt);
            a.CreatedAt = DateTime.Now;
            a.IsActive = isActive;
            a.CreatedBy = op;
            a.Permissions = roles;
            a.RefId = refId;
            try
            {
                accountDao.Save(a);
            }
            catch (ConstraintException)
            {
                throw new DupAccountNameException(a.Name);
            }
            // Returns the Id as it stands on the entity after Save.
            return a.Id;
        }

        public void closeAccount(String accountId, String op)
        {
            Account a = accountDao.Get(accountId);
            if (a != null)
            {
                // The account named admin cannot be closed; an AccountException is thrown instead.
                if (a.Name.EqualsIgnoreCase("admin"))
                    throw new AccountException(SchedulerResource.ErrMsg_AccountSrv_DisableAdminAcc);
                a.IsActive = false;
                a.UpdatedAt = DateTime.Now;
                a.UpdatedBy = op;
                accountDao.Update(a);
                logger.Info("Account is closed.", a.Id, op);
            }
        }

        public void openAccount(String accountId, String op)
        {
            Account a = accountDao.Get(accountId);
            if (a != null)
            {                
                a.IsActive = true;
                a.UpdatedAt = DateTime.Now;
                a.UpdatedBy = op;
                accountDao.Update(a);
                logger.Info("Account is opened.", a.Id, op);
            }
        }

        /// <summary>
        /// A new salt on every change means the old password's hash no longer matches.
        /// </summary>
        public void changePassword(String accountId, String newPass, String op)
        {
            Account a = accountDao.Get(accountId);
            if (a != null)
            {
                a.UpdatedAt = DateTime.Now;
                a.UpdatedBy = op;
                a.PassSalt = AppUtil.CreateSalt();
                a.Pass = AppUtil.HashStringSHA1(newPass, a.PassSalt);
                accountDao.Update(a);
                logger.Info("Password is changed.", a.Id, op);
            }
        }

        /// <summary>
        /// Returns false for an unknown name, for an inactive account (checked before the hash, so
        /// nothing is logged) or for a wrong password. A successful login also stores LastLogin.
        /// </summary>
        public bool Login(String accountName, String pass)
        {
            Account a = accountDao.GetByName(accountName);
            if (a == null) return false;

            if (!a.IsActive) return false;

            if (AppUtil.HashStringSHA1(pass, a.PassSalt).Equals(a.Pass))
            {
                logger.Info("Account " + a.Name + " login successful.", a.Id, null);
                a.LastLogin = DateTime.Now;
                accountDao.Update(a);
                return true;
            }
            else
            {
                logger.Info("Account " + a.Name + " login failed.", a.Id, null);
                return false;
            }
        }
  
        /// <summary>
        /// Splits Permissions on commas and resolves each id through roleService, skipping ids that
        /// return null. For example, "A,C" with no role C gives a list holding only A.
        /// </summary>
        private IList<AppRoleDto> getRoleListByAccountId(String accountId)
        {
            IList<AppRoleDto> roleList = new List<AppRoleDto>();
            Account a = accountDao.Get(accountId);
            if (a != null && !String.IsNullOrEmpty(a.Permissions))
            {
                String[] strs = a.Permissions.Split(',');
                for (int i = 0; i < strs.Length; i++)
                {
                    AppRoleDto role = roleService.getRoleById(strs[i]);
                    if(role != null) 
                        roleList.Add(role);
                }
            }
            return roleList;
        }

        /// <summary>
        /// Column order here fixes the indexes used in QryToItems, and the trailing space lets
        /// callers append a where clause.
        /// </summary>
        private string baseQry = "select a.Id, a.name, a.createdat, a.updatedat, a.lastlogin,a.isactive,a.permissions, a.sourceip "
                    + "from Account a ";
    }
}
