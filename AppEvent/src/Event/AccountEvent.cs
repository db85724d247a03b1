/*
 * Carries account requests. Each static string is an event name, and the fields and properties
 * hold the inputs those names need, such as a vender id, paging criteria, role ids, credentials or
 * a role check-box list. The two factories wrap EventResult<AccountEventResult>'s Fault or Result
 * member in a new AccountEventResult. getSyncEvents reports none of the names.
 */
using System;
using System.Collections.Generic;
using AppEvent.Result;
using Common;
using Common.Form;
using Dto;


namespace AppEvent.Event
{
    [Serializable]
    public class AccountEvent : BaseEvent<AccountEvent>
    {
        public static String GetAccountItems = "AccountEvent.GetAccountItems";
        public static String GetAccountDtoesByVender = "AccountEvent.GetAccountDtoesByVender";
        public static String GetAccountItemsByRole = "AccountEvent.GetAccountItemsByRole";
        public static String FindById = "AccountEvent.FindById";
        public static String Open = "AccountEvent.Open";
        public static String Close = "AccountEvent.Close";
        public static String ChangePass = "AccountEvent.ChangePass";
        public static String Create = "AccountEvent.Create";
        public static String UpdateRoles = "AccountEvent.UpdateRoles";

        public static String GetFullPermissions = "AccountEvent.GetFullPermissions";


        public static String GetAllRoles = "AccountEvent.GetAllRoles";
        public static String GetPermissionsByRoleIds = "AccountEvent.GetPermissionsByRoleIds";

        /// <summary>
        /// Left unset, each id string here and criteria are null; IsActive is false.
        /// </summary>
        public string VenderId;
        public PageCriteria criteria;
        /// <summary>
        /// VenderIds and RoleIds are each a single string, unlike RoleList, which is a typed list
        /// of RoleCheckBoxItem.
        /// </summary>
        public string VenderIds;
        public string RefId;
        public string RoleIds;


        public AccountEvent()
        {
        }

        public AccountEvent(string eventName) : base(eventName)
        {
        }

        public string AccountId { get; set; }
        public string Pass { get; set; }
        public string AccountName { get; set; }

        public bool IsActive { get; set; }

        public string Alias { get; set; }

        /// <summary>
        /// Null until a sender assigns a list; an event that does not need roles can leave it
        /// unset.
        /// </summary>
        public List<RoleCheckBoxItem> RoleList { get; set; }

        public override IEventResult FaultResult()
        {
            return new AccountEventResult(EventResult<AccountEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new AccountEventResult(EventResult<AccountEventResult>.Result);
        }

        /// <summary>
        /// Builds a new empty array on each call, so a caller can hold or change the result without
        /// affecting other calls.
        /// </summary>
        public override string[] getSyncEvents()
        {
            return new string[0];
        }
    }
}
