using System;
using AppResource;
using Common.Util;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Login answers with data true and the account (its permissions and its store) for valid
    /// credentials; anything else is a fault with data false. Logout and Ping only answer.
    /// </summary>
    public class AccessEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public IAccountService accountService { get; set; }
        public IAppMainService mainService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            AccessEvent e = Event as AccessEvent;
            AccessEventResult result = new AccessEventResult(EventResult.Result);

            if (Event.getName().Equals(AccessEvent.Login))
            {
                if (!accountService.Login(e.UserName, e.Pass))
                {
                    result = (AccessEventResult)e.FaultResult();
                    result.Msg = SchedulerResource.ErrMsg_C_InvalidUserNamePass;
                    result.setData(false);
                    return result;
                }
                result.LoginOK = true;
                // A client older than this backend's product version does not fit it.
                result.VerMismatch = !string.IsNullOrEmpty(e.ProdVer) && new Version(e.ProdVer) < new Version(LicenseManager.Instance.ProductVer);
                result.Account = accountService.getAccountByName(e.UserName);
                // The screens work in the store the account signs in at: this version keeps one.
                result.Account.Vender = mainService.getVenderCfg();
                result.Account.VenderId = result.Account.Vender.Id;
                result.setData(true);
            }
            return result;
        }
    }
}
