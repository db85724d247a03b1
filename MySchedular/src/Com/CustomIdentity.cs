using System.Security.Principal;
using Dto;

namespace MySchedular.Com
{
    /// <summary>
    /// The signed-in user: the account (when the login returned one) and the permission names
    /// CustomPrincipal.IsInRole looks in.
    /// </summary>
    public class CustomIdentity : IIdentity
    {
        /// <summary>
        /// The account's stored permissions, with the screen permissions they grant.
        /// </summary>
        public CustomIdentity(AccountDto account)
            : this(account.Name, account.Id, string.Empty, Common.Util.ConstantUtil.getGrantedPermissions(account.PermissionListAsArray))
        {
            Account = account;
        }

        public CustomIdentity(string name, string id, string authenticationType, string[] permissions)
        {
            Name = name;
            Id = id;
            AuthenticationType = authenticationType;
            Permissions = permissions ?? new string[0];
        }

        public AccountDto Account { get; private set; }

        public string Id { get; private set; }

        public string Name { get; private set; }

        public string AuthenticationType { get; private set; }

        public string[] Permissions { get; private set; }

        public virtual bool IsAuthenticated
        {
            get { return !string.IsNullOrEmpty(Name); }
        }
    }

    /// <summary>
    /// No one signed in: no name, no permissions.
    /// </summary>
    public class AnonymousIdentity : CustomIdentity
    {
        public AnonymousIdentity()
            : base(string.Empty, string.Empty, string.Empty, new string[0])
        {
        }

        public override bool IsAuthenticated
        {
            get { return false; }
        }
    }
}
