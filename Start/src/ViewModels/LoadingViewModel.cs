/*
 * Drives the local edition's splash and login screen. Activation runs load on a pool task that
 * creates the data folders, copies the preset config and database when they are absent, then
 * dispatches the prepare, license and app-config events, storing their results in the AppContext
 * singleton while stepping LoadingProgress and LoadingMsg. At its end load raises finished, whose
 * handler clears the loading flag so that either the Continue or the Login button appears,
 * depending on the Scheduler license and the simple-auth setting. Login dispatches an access event
 * whose handler puts an identity on the principal installed at activation and then opens the main
 * window through Continue.
 */
using System;
using System.ComponentModel.Composition;
using System.Dynamic;
using System.IO;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Start.Views;
using Common.Util;
using System.Windows.Media;
using Common;
using AppResource;
using DTO = Dto;
using Event = AppEvent.Event;
using EventResult = AppEvent.Event.EventResult;
using MySchedular.Com;
using MySchedular.Util;

namespace Start.ViewModels
{
    [Export(typeof(LoadingViewModel))]
    public class LoadingViewModel : MySchedular.ViewModels.ManagedViewModel<LoadingView>
    {
        #region variables
        /// <summary>
        /// Set only when load copies the database from the preset file, so the prepare event asks
        /// for sample data on a freshly seeded database only.
        /// </summary>
        private bool createSampleData = false;

        private double _loadingProgress = 0;
        public bool _isNotLicensed = false;
        public bool _isLoading = true;
        /// <summary>
        /// Result of the last login attempt; it is cleared again when the principal is still
        /// unauthenticated afterwards.
        /// </summary>
        private bool Verified = false;
        private string _userName;
        public string _loadingMsg;

        /// <summary>
        /// Raised once at the end of a load that gets through every step; the early return after a
        /// failed prepare event never raises it.
        /// </summary>
        public event EventHandler finished;
        #endregion

        #region override func
        /// <summary>
        /// Re-reads both button visibilities and the message; LoadingMsg switches from the progress
        /// text to the license text once _isLoading is false.
        /// </summary>
        protected override void RefreshView()
        {
            NotifyOfPropertyChange(() => ContinueBtnVisible);
            NotifyOfPropertyChange(() => LoginBtnVisible);
            NotifyOfPropertyChange(() => LoadingMsg);
        }
        #endregion

        #region Properties
        public string ProductName { get { return LicenseManager.Instance.ProductTitle; } }
        public string ProductVersion { get { return SchedulerResource.C_Version + " " + LicenseManager.Instance.ProductVer; } }
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                NotifyOfPropertyChange(() => UserName);
            }
        }
        /// <summary>
        /// Runs on the load task's thread, because load invokes finished directly. The IsLoading
        /// setter notifies only the buttons, so RefreshView is what makes LoadingMsg switch over to
        /// ExpireInfo.
        /// </summary>
        private void OnLoadingFinished(object sender, EventArgs args)
        {
            IsLoading = false;
            Thread.Sleep(400);
            RefreshView();
        }
        protected override void OnActivate()
        {
            // Unhandled exceptions anywhere in the domain are only shown in an info popup.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnCurrentDomain_UnhandledException);

            // SetThreadPrincipal sets the default principal for this domain's threads;
            // LoginResultHandler later finds it through Thread.CurrentPrincipal and fills in its
            // identity.
            CustomPrincipal customPrincipal = new CustomPrincipal();
            System.AppDomain.CurrentDomain.SetThreadPrincipal(customPrincipal);

            // Must be subscribed before the task starts, because load raises finished from that
            // task.
            finished += new EventHandler(OnLoadingFinished);

            IsLoading = true;
            // load runs off the UI thread. The continuation fires only when load throws, for
            // example on a failed file copy or a license result of another type; it then reports
            // the innermost exception and closes the screen.
            Task.Factory.StartNew(() => load()).ContinueWith(t =>
            {
                PopUpUtil.Error(t.Exception.GetBaseException().Message);
                DoClose();
            }, TaskContinuationOptions.OnlyOnFaulted);
        }

        private void OnCurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            PopUpUtil.Info(sender.ToString() + "\r\n" + e.ToString());
        }
        public double LoadingProgress
        {
            get { return _loadingProgress; }
            set
            {
                _loadingProgress = value;
                NotifyOfPropertyChange(() => LoadingProgress);
            }
        }
        [ImportingConstructor]
        public LoadingViewModel(IWindowManager windowManager)
        {
            // The window manager is kept in the shared context because Continue and Register open
            // their windows through AppContext rather than through this instance.
            MySchedular.Com.AppContext.Instance.windowManager = windowManager;
            // Selects the suite as the current product before any license data is loaded.
            LicenseManager.Instance.CurrentProd = Common.MyProduct.Suite;

        }

        /// <summary>
        /// Write-only; readers use _isLoading directly. Setting it refreshes both buttons, which
        /// stay hidden while it is true.
        /// </summary>
        public bool IsLoading
        {
            set
            {
                _isLoading = value;
                NotifyOfPropertyChange(() => ContinueBtnVisible);
                NotifyOfPropertyChange(() => LoginBtnVisible);
            }
        }
        #endregion;

        #region load
        private void load()
        {
			LoadingMsg = SchedulerResource.Msg_Loading_LoadingInit + "...";
            // Each folder receives the Everyone rule only when this run creates it; folders that
            // already exist keep their permissions.
            if (!Directory.Exists(AppUtil.CommonAppRoot))
            {
                Directory.CreateDirectory(AppUtil.CommonAppRoot);
                GrantAccess(AppUtil.CommonAppRoot);
            }
            if (!Directory.Exists(AppUtil.AppDataPath))
            {
                Directory.CreateDirectory(AppUtil.AppDataPath);
                GrantAccess( AppUtil.AppDataPath);
            }
            MySchedular.Com.AppContext.Instance.EventController = new AppEventHandler.Base.EventController();//need to set on load
            // The pages the screens open are the cloud service's, at the address the cloud edition
            // falls back to when its AppDef.txt names none.
            MySchedular.Com.AppContext.Instance.connProxy = new MyClientProxy("https://www.cloud-server.example");
            
            LoadingProgress = 15;
            LoadingMsg = SchedulerResource.Msg_Loading_PrepareData + "...";
            // An existing local config or database is never overwritten; only missing files are
            // seeded from the preset copies.
            if (!File.Exists(AppUtil.LocalCfgPath))
            {
                File.Copy(AppUtil.AppPreCfgFilePath, AppUtil.LocalCfgPath);
            }
            if (!File.Exists(AppUtil.DBFilePath))
            {
                File.Copy(AppUtil.AppPreDbFilePath, AppUtil.DBFilePath);
                createSampleData = true;
            }
            // Prepare receives the database version the license expects and the sample-data flag.
            // A failed result is shown, and the screen closes without raising finished.
            EventResult evRslt = MySchedular.Util.EventDispatcher.Instance.Dispatch(new Event.AppBaseEvent(Event.AppBaseEvent.Prepare)
            {

                ExpectedDbVersion = LicenseManager.Instance.DbVersion,
                createSampleData = createSampleData

            });
            if (!evRslt.Success)
            {
                PopUpUtil.Error(evRslt.Msg);
                DoClose();
                return;
            }

            //load license
            var licenseRslt = (AppEvent.Result.LicenseEventResult)MySchedular.Util.EventDispatcher.Instance.Dispatch(new Event.LicenseEvent(Event.LicenseEvent.Load));

            //apply license
            LicenseManager.Instance.LicenseStr = licenseRslt.LicenseStr;
            // Notified again after the license string is applied, so the view re-reads the title
            // from LicenseManager.
            NotifyOfPropertyChange(() => ProductName);

            LoadingProgress = 30;
            LoadingMsg = SchedulerResource.Msg_Loading_LoadingAppCfg + "...";

            //load other config
            var cfgRslt = (AppEvent.Result.AppCfgEventResult)MySchedular.Util.EventDispatcher.Instance.Dispatch(new Event.AppCfgEvent(Event.AppCfgEvent.Load));
            // otherCfg is what the button visibility and login checks read for EnableSimpleAuth,
            // so it must be set before finished is raised.
            MySchedular.Com.AppContext.Instance.appCfg = cfgRslt.Cfg;
            MySchedular.Com.AppContext.Instance.otherCfg = cfgRslt.OtherCfg;

            var localSvc = new LocalService.LocalAppMainService();
            // Read only after the local config file has been ensured above.
            MySchedular.Com.AppContext.Instance.localCfg = localSvc.getLocalCfg();

            LoadingProgress = 50;
            // The sleeps only pace the visible progress steps; nothing is loaded between 50 and
            // 65.
            Thread.Sleep(200);
            LoadingMsg = SchedulerResource.Msg_Loading_LoadingResource + "...";
            LoadingProgress = 65;
            LoadingMsg = SchedulerResource.Msg_Loading_Loadfonts + "...";
            // Registers the font file with PdfSharpCore's resolver so that later PDF output can
            // use it.
            PdfSharpCore.Utils.FontResolver.SetupFontsFiles(new[] { AppUtil.AppFontFileForBabelStoneHan });
            Thread.Sleep(200);
            LoadingProgress = 75;
            LoadingMsg = SchedulerResource.Msg_Loading_LoadingService + "...";
            Thread.Sleep(200);
            LoadingProgress = 100;
            LoadingMsg = SchedulerResource.Msg_Loading_LoadingThanks;

            // Copying the delegate before the null check keeps an unsubscribe between the check
            // and the call from causing a null invocation.
            var handler = finished;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        #endregion

        #region operations handler

        /// <summary>
        /// Opens the main application window centred, then closes this screen. The main view
        /// model's Deactivated event is hooked so that this screen is also closed when that window
        /// is deactivated.
        /// </summary>
        public void Continue()
        {
            MySchedular.Util.WaitCursor.Show();

            dynamic x = new ExpandoObject();
            x.WindowStartupLocation = Xceed.Wpf.Toolkit.WindowStartupLocation.Center;
            var vmApp = new MySchedular.ViewModels.AppViewModel();
            vmApp.LoadData();
            vmApp.Deactivated += new EventHandler<Caliburn.Micro.DeactivationEventArgs>(AppViewDeactivated);
            MySchedular.Com.AppContext.Instance.windowManager.ShowWindow(vmApp, null, x);
            TryClose();
        }

        private void AppViewDeactivated(object sender, DeactivationEventArgs e)
        {
            TryClose();
        }

        /// <summary>
        /// Uses the same license test as LoginBtnVisible but without the loading check, returned as
        /// a Visibility name string.
        /// </summary>
        public string VisibleOnLogin
        {
            get
            {
                var s = LicenseManager.Instance.GetLicenseStatus(Common.MyProduct.Scheduler);
                return (s.Equals(Common.LicenseStatus.Ok) || s.Equals(Common.LicenseStatus.Expired) || MySchedular.Com.AppContext.Instance.otherCfg.EnableSimpleAuth) ? "Visible" : "Hidden";
            }
        }

        /// <summary>
        /// Complement of LoginBtnVisible once loading ends. Example: with status Expired and simple
        /// auth off, Continue is Hidden and Login is Visible. The _isLoading check also keeps
        /// otherCfg from being read before load has set it.
        /// </summary>
        public string ContinueBtnVisible
        {
            get
            {
                if (_isLoading) return "Hidden";
                var s = LicenseManager.Instance.GetLicenseStatus(Common.MyProduct.Scheduler);
                return (s.Equals(Common.LicenseStatus.Ok) || s.Equals(Common.LicenseStatus.Expired) || MySchedular.Com.AppContext.Instance.otherCfg.EnableSimpleAuth) ? "Hidden" : "Visible";
            }
        }

        public string LoginBtnVisible
        {
            get
            {
                if (_isLoading) return System.Windows.Visibility.Hidden.ToString();
                var s = LicenseManager.Instance.GetLicenseStatus(Common.MyProduct.Scheduler);
                return (s.Equals(Common.LicenseStatus.Ok) || s.Equals(Common.LicenseStatus.Expired) || MySchedular.Com.AppContext.Instance.otherCfg.EnableSimpleAuth) ? System.Windows.Visibility.Visible.ToString() : System.Windows.Visibility.Hidden.ToString();
            }
        }

        public string LoadingMsg
        {
            // Shows the progress text during loading and ExpireInfo afterwards, so setting the
            // message after that point has no visible effect.
            get { return _isLoading ? _loadingMsg : ExpireInfo; }
            set
            {
                _loadingMsg = value;
                NotifyOfPropertyChange(() => LoadingMsg);
            }
        }

        public string ExpireInfo
        {
            get
            {
                // Checks the Suite license, whereas the buttons check the Scheduler license. Only
                // Ok gives the thanks text; Expired and every other status give the trial text.
                var l = LicenseManager.Instance.GetLicenseStatus(Common.MyProduct.Suite);
                return (l.Equals(Common.LicenseStatus.Ok)) ? SchedulerResource.Msg_Loading_LoadingThanks : SchedulerResource.Msg_Loading_TrialInfo;
            }
        }

        /// <summary>
        /// Adds an allow rule giving the Everyone group full control, inherited by files and
        /// subfolders directly inside the folder only (NoPropagateInherit). It always returns true;
        /// failures surface as exceptions from the access-control calls, which fault the load task.
        /// </summary>
        private bool GrantAccess(string fullPath)
        {
            DirectoryInfo dInfo = new DirectoryInfo(fullPath);
            var dSecurity = dInfo.GetAccessControl();
            dSecurity.AddAccessRule(new System.Security.AccessControl.FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), System.Security.AccessControl.FileSystemRights.FullControl, System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit, System.Security.AccessControl.PropagationFlags.NoPropagateInherit, System.Security.AccessControl.AccessControlType.Allow));
            dInfo.SetAccessControl(dSecurity);
            return true;
        }

        #region operations
        /// <summary>
        /// Shows the license dialog modally. ShowDialog returns only after the dialog closes, so
        /// the button visibilities are then recomputed against the possibly changed license.
        /// </summary>
        public void Register()
        {
            var vm = new MySchedular.ViewModels.LicenseViewModel();
            vm.LoadData();

            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            MySchedular.Com.AppContext.Instance.windowManager.ShowDialog(vm, null, settings);

            NotifyOfPropertyChange(() => ContinueBtnVisible);
            NotifyOfPropertyChange(() => LoginBtnVisible);
        }

        public void DoClose()
        {
            TryClose();
        }

        public void DoLogin()
        {
            // Without simple auth a Scheduler license is required; when it is missing, the
            // invalid-license popup replaces the login attempt.
            if (!MySchedular.Com.AppContext.Instance.otherCfg.EnableSimpleAuth && !HasLicense(MyProduct.Scheduler))
            {
                MySchedular.Util.PopUpUtil.InvalidLicense(Common.MyProduct.Scheduler);
            }
            else
            {
                var userName = UserName;
                // PasswordBox.Password is not a dependency property, so the password is read from
                // the view instead of being bound.
                var password = ((LoadingView)this.GetView()).Password.Password;
                var ev = new Event.AccessEvent(Event.AccessEvent.Login);
                ev.UserName = userName;
                ev.Pass = password;
                // The outcome arrives through LoginResultHandler rather than as a return value.
                MySchedular.Util.EventDispatcher.Instance.Dispatch(ev, LoginResultHandler);
            }
        }

        private void LoginResultHandler(object sender, Event.EventResult e)
        {
            // getData must return a boxed bool; any other payload throws here.
            Verified = (bool)e.getData();
            if (Verified)
            {
                // The principal must be the one installed in OnActivate; if another principal is
                // current, the handler throws.
                CustomPrincipal customPrincipal = Thread.CurrentPrincipal as CustomPrincipal;
                if (customPrincipal == null)
                    throw new ArgumentException(SchedulerResource.ErrMsg_C_Principal);
                customPrincipal.Identity = new CustomIdentity((e as AppEvent.Result.AccessEventResult).Account);
            }

            // Success is judged from the current principal's identity rather than from Verified.
            if (Thread.CurrentPrincipal.Identity.IsAuthenticated)
            {
                Continue();
            }
            else
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_C_InvalidUserNamePass);
                Verified = false;
            }
        }

        /// <summary>
        /// Escape closes at any time. Enter does nothing until loading ends; after that it logs in
        /// when the license or simple auth allows, and otherwise continues without a login.
        /// </summary>
        public void PreviewKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Escape))
                DoClose();
            if (e.Key.Equals(System.Windows.Input.Key.Enter))
            {
                if (!_isLoading)
                {
                    if (HasLicense(Common.MyProduct.Scheduler) || MySchedular.Com.AppContext.Instance.otherCfg.EnableSimpleAuth)
                        DoLogin();
                    else
                        Continue();

                }
            }
        }
        #endregion
        #endregion
    }
}
