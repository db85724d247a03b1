/*
 * Principal whose role checks look the role name up in its identity's permission list, falling
 * back to an anonymous identity while none has been set.
 */
using System.Linq;
using System.Security.Principal;

namespace MySchedular.Com
{
    public class CustomPrincipal : IPrincipal
    {
        private CustomIdentity _identity;

        public CustomIdentity Identity
        {
            // While no identity is set, each read returns a new AnonymousIdentity that is not
            // stored.
            get { return _identity ?? new AnonymousIdentity(); }
            set { _identity = value; }
        }

        IIdentity IPrincipal.Identity
        {
            get { return Identity; }
        }

        public bool IsInRole(string role)
        {
            return Identity.Permissions.Contains(role);
        }
    }
}
