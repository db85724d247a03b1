/*
 * Base for screens that tie their UI to the signed-in user. Permission, vendor and login helpers
 * all read the identity on the current thread's principal. For the current account and vendor id
 * they cast that identity to CustomIdentity. The current store and server session come from
 * AppContext.Instance, and licence checks from LicenseManager.Instance. Screens use these helpers
 * to hide controls, label the operator and guard cloud or licensed actions.
 */
using Caliburn.Micro;
using Common.Util;
using Dto;
using MySchedular.Com;
using System;
using System.Collections.Concurrent;

using System.ComponentModel.Composition;
using System.Threading;

using System.Windows;
using System.Windows.Controls;

using Common;
using AppResource;

namespace MySchedular.ViewModels
{
    public abstract class ManagedViewModel<TView> : BaseViewModel<TView> where TView : ContentControl
    {

        /// <summary>
        /// Short GUID generated once per view-model instance, so each open screen has its own id.
        /// </summary>
        protected String InstanceId = Common.Util.ShortGuid.NewGuid();

        protected override void OnActivate()
        {
            base.OnActivate();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }

        /// <summary>
        /// Parses the name into a Permission. A name that does not parse falls into the catch and
        /// yields Hidden, the same as a missing permission.
        /// </summary>
        protected Visibility GetVisibility(String pStr)
        {
            try
            {
                Permission p = Common.Util.EnumUtil.StrToEnum<Permission>(pStr);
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
                return Visibility.Hidden;
            else
                return Visibility.Visible;
        }


        /// <summary>
        /// Same parsing as GetVisibility: an unparsable name returns false rather than throwing.
        /// </summary>
        protected bool HasPermission(String pStr)
        {
            try
            {
                Permission p = Common.Util.EnumUtil.StrToEnum<Permission>(pStr);
                return HasPermission(p);
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Role membership is tested with the enum member's name, so a principal must carry a role
        /// named exactly like the Permission value.
        /// </summary>
        protected bool HasPermission(Permission p)
        {
            if (this.CurrentUser == null)
                return false;
            return System.Threading.Thread.CurrentPrincipal.IsInRole(p.ToString());
        }

        /// <summary>
        /// Without an authenticated identity this returns true for any vendor id. Otherwise it
        /// compares with the vendor id on the signed-in account.
        /// </summary>
        protected bool BelongToVender(String venderId)
        {
            if (!System.Threading.Thread.CurrentPrincipal.Identity.IsAuthenticated)
                return true;

            CustomIdentity identity = System.Threading.Thread.CurrentPrincipal.Identity as CustomIdentity;
            return venderId.Equals(identity.Account.VenderId);
        }

        /// <summary>
        /// Null when nobody is authenticated, else the signed-in account's vendor id.
        /// </summary>
        protected String VenderId
        {
            get
            {
                if (!System.Threading.Thread.CurrentPrincipal.Identity.IsAuthenticated)
                    return null;
                return (System.Threading.Thread.CurrentPrincipal.Identity as CustomIdentity).Account.VenderId;
            }
        }

        protected Boolean IsUserLogin()
        {
            return System.Threading.Thread.CurrentPrincipal.Identity.IsAuthenticated;
        }

        protected String LoginName()
        {
            // Falls back to the resource's anonymous label when no one is authenticated.
            if(System.Threading.Thread.CurrentPrincipal.Identity.IsAuthenticated)
                return System.Threading.Thread.CurrentPrincipal.Identity.Name;
            return SchedulerResource.Login_Anonymous;
        }

        public String CurrentOp
        {
            get
            {
                // Label text shown to the user: a fixed operator prefix followed by LoginName().
                return "操作员: " + LoginName();
            }
        }

        public AccountDto CurrentUser
        {
            get
            {
                // The explicit cast requires the thread identity to be a CustomIdentity. The
                // account is then taken from it.
                return (((CustomIdentity)(System.Threading.Thread.CurrentPrincipal.Identity)).Account as AccountDto);
            }
        }

        /// <summary>
        /// The store worked in, as set at login (AppContext.Vender).
        /// </summary>
        protected VenderCfgDto CurrentVender
        {
            get { return AppContext.Instance.Vender; }
        }

        protected String LoginId()
        {
            // Reads Id through CurrentUser, so it needs a CustomIdentity with an account attached.
            return CurrentUser.Id;
        }

        /// <summary>
        /// The cloud screens' guard: true with a signed-in account holding a session on the
        /// server; otherwise the user is told and it is false.
        /// </summary>
        protected bool CheckAccount()
        {
            // A session counts only when the shared proxy exists and holds a non-empty Token;
            // being signed in locally alone is not enough.
            MySchedular.Util.MyClientProxy proxy = AppContext.Instance.connProxy;
            if (IsUserLogin() && proxy != null && !String.IsNullOrEmpty(proxy.Token))
                return true;
            MySchedular.Util.PopUpUtil.Error(SchedulerResource.ErrMsg_Account_FindAccount);
            return false;
        }

        /// <summary>
        /// True, after showing its Msg, when the result is a failure.
        /// </summary>
        protected bool HasErrorWithMsg(RemoteAppEvent.Event.IEventResult result)
        {
            if (result.Success)
                return false;
            MySchedular.Util.PopUpUtil.Error(result.Msg);
            return true;
        }

        /// <summary>
        /// Only an Ok status counts; any other LicenseStatus for the product returns false.
        /// </summary>
        protected bool HasLicense(MyProduct prod)
        {
            return LicenseManager.Instance.GetLicenseStatus(prod).Equals(LicenseStatus.Ok);
        }
    }
}
