/*
 * Drives the login window: DoLogin sends the user name, the password from the view's password box
 * and the product version as an AccessEvent, then checks the result in a fixed order and stops
 * with an error popup at the first failure. On success it sets the identity on the thread's
 * CustomPrincipal, fills the shared connection proxy in AppContext with vender, token, user name,
 * SignalR server and sync group, and starts the SignalR client on a background task. It then loads
 * the vender's app configuration and, through Continue, opens the main AppViewModel window and
 * closes itself. Return starts a login and Escape closes the window.
 */
namespace MySchedular.ViewModels
{
    using System;
    using AppContext = MySchedular.Com.AppContext;
    using ProdManager = MySchedular.Util.ProdManager;
    using System.ComponentModel.Composition;
    using System.Dynamic;
    using System.Windows;
    using System.Windows.Input;
    using Caliburn.Micro;
    using Com;
    using AppEvent.Event;
    using AppEvent.Result;
    using Dto;
    using Xceed.Wpf.Toolkit;
    using Util;
    using Views;
    using AppResource;
    using System.Threading;
    using System.Threading.Tasks;
    using Common.Util;

    [Export(typeof(LoginViewModel))]
    public class LoginViewModel : BaseViewModel<LoginView>
    {
        private string _displayName;
        private string _userName;
        public override string DisplayName
        {
            // Computed from ProductName on every read.
            get { return ProductName + " - 登录"; }
            set
            {
                _displayName = value;
            }
        }

        protected override void RefreshView()
        {
            
        }

        public string ProductName { get { return ProdManager.Instance.ProductToName(ProdManager.Instance.CurrentProd); } }

        public string ProductVersion { get { return SchedulerResource.C_Version + " " + ProdManager.Instance.ProductVer; } }

        public string AppTitle { get{ return ProductName;} }

        public string UserName
        {
            get { return _userName; }
            set { _userName = value;
            NotifyOfPropertyChange(() => UserName);
            }
        }

        /// <summary>
        /// Hooks unhandled exceptions for the whole app domain and raises AppTitle so the bound
        /// title picks up the current product name.
        /// </summary>
        protected override void OnActivate()
        {
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomain_UnhandledException;
            NotifyOfPropertyChange(() => AppTitle);
        }

        private void OnCurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            PopUpUtil.Info(sender.ToString() + "\r\n" + e.ToString());
        }

        /// <summary>
        /// Attached in Continue to the main window's Deactivated event, so deactivating the main
        /// window runs DoClose here.
        /// </summary>
        private void AppViewDeactivated(object sender, DeactivationEventArgs e)
        {
            DoClose();
        }

        public string LoginMsg
        {
            get{return SchedulerResource.Msg_Loading_LoadingThanks;}
        }
  
        public void DoClose()
        {
            TryClose();
        }

        public void DoLogin()
        {
            WaitCursor.Show();
            var userName = UserName;
            // The password is read from the view's Password control instead of a bound property,
            // so GetView must return a LoginView.
            var pass = ((LoginView)GetView()).Password.Password;
            var ev = new AccessEvent(AccessEvent.Login);
            ev.UserName = userName;
            ev.Pass = pass;
            ev.ProdVer = ProdManager.Instance.ProductVer;
            // The version is also put on the shared connection proxy before the login request is
            // dispatched.
            AppContext.Instance.connProxy.ProdVer = ev.ProdVer;
            var eventHandler = new EventDispatcher();
            var ret = (AccessEventResult)eventHandler.Dispatch(ev);

            // Order of checks: Success, non-empty Token, no version mismatch, LoginOK; any failure
            // shows a message and returns before the principal, token or vender are set.
            if (!ret.Success)
            {
                
                PopUpUtil.Error(ret.Msg);
                return;
            }

            if (string.IsNullOrEmpty(ret.Token))
            {
                
                PopUpUtil.Error("登陆验证码没收到");
                return;
            }

            if (ret.VerMismatch)
            {
                
                PopUpUtil.Error("软件版本不匹配");
                return;
            }

            if (!ret.LoginOK)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_C_InvalidUserNamePass);
                return;
            }

            // The thread principal must already be a CustomPrincipal; otherwise an
            // ArgumentException is thrown instead of a popup.
            var principal = Thread.CurrentPrincipal as CustomPrincipal;

            if (principal == null)
            {
                throw new ArgumentException(SchedulerResource.ErrMsg_C_Principal);
            }

            var account = ret.Account;
            var identity = new CustomIdentity(account);
            principal.Identity = identity;

            AppContext.Instance.Vender = account.Vender;
            AppContext.Instance.connProxy.Token = ret.Token;
            AppContext.Instance.connProxy.UserName = userName;
            // Defaults the SignalR server to ServerUrl; only a non-empty server name from the
            // login result overrides it.
            AppContext.Instance.connProxy.SignalRServer = AppContext.Instance.connProxy.ServerUrl;

            if (!string.IsNullOrEmpty(ret.SingalRServer))
            {
                AppContext.Instance.connProxy.SignalRServer = ret.SingalRServer;
            }

            AppContext.Instance.connProxy.SyncGroupId = ret.SyncGroupId;

            // The client is created and started on a background task, so DoLogin continues to load
            // configuration without waiting for the connection.
            Task.Factory.StartNew
                (
                    () => 
                        {
                            AppContext.Instance.sigRClient = new SigRClient(AppContext.Instance.connProxy.SignalRServer,AppContext.Instance.connProxy.SyncGroupId);
                            AppContext.Instance.sigRClient.Start();
                        }
                );

            // Relies on the CustomIdentity just assigned; if it reports not authenticated, the
            // method ends and no main window opens.
            if (Thread.CurrentPrincipal.Identity.IsAuthenticated)
            {
                //显示主界面，关闭登录界面
                //1) 通过请求先获取系统参数的配置信息
                var appCfgRetEvt = new AppCfgEvent(AppCfgEvent.Load) { VenderId = AppContext.Instance.Vender.Id };
                var appCfgRet = (AppCfgEventResult)new EventDispatcher().Dispatch(appCfgRetEvt);

                if (!appCfgRet.Success)
                {
                    PopUpUtil.Error(appCfgRet.Msg);
                    return;
                }

                // Both configurations are stored in AppContext before Continue builds the main
                // window.
                AppContext.Instance.appCfg = appCfgRet.Cfg;
                AppContext.Instance.otherCfg = appCfgRet.OtherCfg;

                Continue();
            }
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
                DoClose();

            if (e.Key.Equals(Key.Return))
                DoLogin();
        }

        /// <summary>
        /// Loads the main view model's data before showing it centered through the shared window
        /// manager, then closes the login window.
        /// </summary>
        private void Continue()
        {
            WaitCursor.Show();
		    // The window manager takes settings as a dynamic object, so an ExpandoObject carries
		    // the startup location.
		    dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = Xceed.Wpf.Toolkit.WindowStartupLocation.Center;

            var appVM = new AppViewModel();
            //Fill Data 
            appVM.LoadData();
            appVM.Deactivated += new EventHandler<DeactivationEventArgs>(AppViewDeactivated);

            AppContext.Instance.windowManager.ShowWindow(appVM, null, settings);

            TryClose();
        }
    }
}
