/*
 * Base class for view models that decide UI visibility and access from the principal attached to
 * the current thread. Permission checks turn a Permission value into a role name and ask
 * Thread.CurrentPrincipal.IsInRole. The string overloads parse the name first and deny on any
 * failure. The identity helpers read the same principal and expect a CustomIdentity that carries
 * an Account for vender and id lookups.
 */
using AppResource;
using Caliburn.Micro;

namespace MySchedular.ViewModels
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Threading;
    using MySchedular.Com;
    using Common;
    using System;
    using Common.Util;

    public abstract class ManagedPropertyChangedBase<TView> : PropertyChangedBase
         where TView : ContentControl
    {
        /// <summary>
        /// Any exception from parsing or the check, such as an unknown name, gives Hidden, so an
        /// unrecognised permission hides the element rather than failing.
        /// </summary>
        protected Visibility GetVisibility(string pStr)
        {
            try
            {
                var p = EnumUtil.StrToEnum<Permission>(pStr);
                return GetVisibility(p);
            }
            catch (Exception)
            {
            }
            return Visibility.Hidden;
        }

        protected Visibility GetVisibility(Permission p)
        {
            if (!HasPermission(p))
            {
                return Visibility.Hidden;
            }
            return Visibility.Visible;
        }

        /// <summary>
        /// Same fallback as the string GetVisibility: any exception means no permission.
        /// </summary>
        protected bool HasPermission(string pStr)
        {
            try
            {
                var p = EnumUtil.StrToEnum<Permission>(pStr);
                return HasPermission(p);
            }
            catch (Exception)
            {
            }
            return false;
        }

        protected bool HasPermission(Permission p)
        {
            return Thread.CurrentPrincipal.IsInRole(p.ToString());
        }

        /// <summary>
        /// Returns false when the user is not authenticated or the identity has no Account.
        /// venderId must be non-null, because Equals is called on it.
        /// </summary>
        protected bool BelongToVender(string venderId)
        {
            if (!Thread.CurrentPrincipal.Identity.IsAuthenticated)
            {
                return false;
            }
            var ci = Thread.CurrentPrincipal.Identity as CustomIdentity;
            if (ci == null || ci.Account == null)
            {
                return false;
            }
            return venderId.Equals(ci.Account.VenderId);
        }

        protected bool IsUserLogin()
        {
            return Thread.CurrentPrincipal.Identity.IsAuthenticated;
        }

        protected string LoginName()
        {
            if (Thread.CurrentPrincipal.Identity.IsAuthenticated)
            {
                return Thread.CurrentPrincipal.Identity.Name;
            }
            else
            {
                return SchedulerResource.Login_Anonymous;
            }
        }

        /// <summary>
        /// Expects a logged-in CustomIdentity with an Account; otherwise the dereference throws.
        /// </summary>
        protected string LoginId()
        {
            return (Thread.CurrentPrincipal.Identity as CustomIdentity).Account.Id;
        }
    }
}
