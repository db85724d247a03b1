/*
 * Drives the startup splash screen. On activation it runs initialisation in a background task that
 * creates data folders, copies preset config and database files, prepares the database, and loads
 * the license and server settings, moving the progress bar and status text in fixed steps. When
 * that work finishes it raises finished, which takes the screen out of loading mode so the
 * continue button and license-status text appear. Continuing opens the main window through the
 * stored window manager and closes this screen.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Resources;
using Caliburn.Micro;
using Common;
using Common.Util;
using MyServer.Com;
using AppContext = MyServer.Com.AppContext;
using MyServer.Serv;
using MyServer.Util;
using MyServer.Views;
using AppResource;
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using System.Threading.Tasks;
using System.Dynamic;


namespace MyServer.ViewModels
{
    [Export(typeof(LoadingViewModel))]
    public class LoadingViewModel : BaseViewModel<LoadingView>
    {
        public event EventHandler finished;

        /// <summary>
        /// Set only when the database file is copied from the preset one, so Prepare is asked to
        /// add sample data only for a fresh database.
        /// </summary>
        bool createSampleData = false;

        public String _loadingMsg = null;
        double _loadingProgress = 0.0;

        String _userName = null;

        /// <summary>
        /// Controls both LoginBtnVisible and what LoadingMsg returns; it stays true until finished
        /// is handled.
        /// </summary>
        public bool _isLoading = true;

        #region Caliburn

        [ImportingConstructor]
        public LoadingViewModel(IWindowManager windowManager)
        {           
            // The window manager is stored globally so DoContinue can open the main window later.
            // The current product is set to Server before load performs any license lookup.
            AppContext.Instance.windowManager = windowManager;
            LicenseManager.Instance.CurrentProd = MyProduct.Server;                  
        }
         
        #endregion

        protected override void RefreshView()
        {
            NotifyOfPropertyChange(() => LoginBtnVisible);
            NotifyOfPropertyChange(() => LoadingMsg);
        }

        #region properties

        public String ProductName { get { return LicenseManager.Instance.ProductTitle; } }

        public String ProductVersion { get { return SchedulerResource.C_Version + " " + LicenseManager.Instance.ProductVer; } }

        public String UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                NotifyOfPropertyChange(() => UserName);
            }
        }

        public double LoadingProgress {
            get { return _loadingProgress; }
            set
            {
                _loadingProgress = value;
                NotifyOfPropertyChange(() => LoadingProgress);
            }
        }

        public bool IsLoading
        {
            set
            {
                _isLoading = value;
                NotifyOfPropertyChange(() => LoginBtnVisible);
            }
        }
        #endregion

        #region event

        #region 加载完成消息处理

        /// <summary>
        /// Runs on the load task's thread because finished is raised from load. The 400 ms pause
        /// delays RefreshView, so the view keeps showing the last loading message for that time
        /// before ExpireInfo replaces it.
        /// </summary>
        private void OnLoadingFinished(object sender, System.EventArgs args)
        {
            IsLoading = false;
            System.Threading.Thread.Sleep(400);
            RefreshView();
        }

        protected override void OnActivate()
        {
            AppDomain.CurrentDomain.UnhandledException += OnCurrentDomain_UnhandledException;

            finished += OnLoadingFinished;          
            IsLoading = true;

            #region 后台处理

            // load runs off the UI thread. The continuation fires only if load throws; it shows
            // the innermost exception's message and closes the screen.
            Task.Factory.StartNew(() => load()).ContinueWith(t =>
            {
                PopUpUtil.Error(t.Exception.GetBaseException().Message);
                DoClose();
            }, TaskContinuationOptions.OnlyOnFaulted);

            #endregion
        }

        private void OnCurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            PopUpUtil.Info(sender.ToString() + "\r\n" + e.ToString());
        }

        #endregion

        #endregion

        #region logic

        #region 初始化
        private void load()
        {                   
            LoadingMsg = SchedulerResource.Msg_Loading_LoadingInit + "...";

            if (!System.IO.Directory.Exists(AppUtil.CommonAppRoot))
            {
                System.IO.Directory.CreateDirectory(AppUtil.CommonAppRoot);
            }
            if (!System.IO.Directory.Exists(AppUtil.AppDataPath))
            {
                System.IO.Directory.CreateDirectory(AppUtil.AppDataPath);
            }
            LoadingProgress = 15.0;
            LoadingMsg = SchedulerResource.Msg_Loading_PrepareData + "...";

            // Each preset file is copied only when its target is missing, so existing settings and
            // data are kept.
            if (!System.IO.File.Exists(AppUtil.LocalCfgPath))
            {
                System.IO.File.Copy(AppUtil.AppPreCfgFilePath, AppUtil.LocalCfgPath);
            }
            if (!System.IO.File.Exists(AppUtil.ServerCfgPath))
            {
                System.IO.File.Copy(AppUtil.AppPreServerCfgFilePath, AppUtil.ServerCfgPath);
            }
            if (!System.IO.File.Exists(AppUtil.DBFilePath))
            {
                System.IO.File.Copy(AppUtil.AppPreDbFilePath, AppUtil.DBFilePath);
                createSampleData = true;
            }

            EventController eventController = new EventController();
            // Prepare receives the database version the license manager expects. A failed result
            // shows its message, closes the screen and stops loading before the license step.
            EventResult eventResult = eventController.processEvent(
                new AppBaseEvent(AppBaseEvent.Prepare) { ExpectedDbVersion = LicenseManager.Instance.DbVersion, createSampleData = this.createSampleData });
            if (!eventResult.Success)
            {
                PopUpUtil.Error(eventResult.Msg);
                DoClose();
                return;
            }

            LoadingProgress = 30.0;
            LoadingMsg = SchedulerResource.Msg_Loading_LoadingAppCfg + "...";

            LicenseEventResult licenseResult = (LicenseEventResult)new EventController().processEvent(new LicenseEvent(LicenseEvent.Load));           
            if (!licenseResult.Success)
            {
                PopUpUtil.Error(licenseResult.Msg);
                DoClose();
                return;
            }
           

            // The loaded key string goes to the license manager, and ProductName is then
            // re-announced because the title is read from there.
            LicenseManager.Instance.LicenseStr = licenseResult.LicenseStr; 

            NotifyOfPropertyChange(() => ProductName);

            ServerCfgService serverCfgService = new ServerCfgService();
            AppContext.Instance.serverCfg = serverCfgService.Get();


            // From here only the progress value and message change, with short sleeps between
            // steps. Overall, progress runs 15, 30, 50, 65, 75, then 100.
            LoadingProgress = 50.0;
            System.Threading.Thread.Sleep(200);
            LoadingMsg = SchedulerResource.Msg_Loading_LoadingResource + "...";

            LoadingProgress = 65.0;
            LoadingMsg = SchedulerResource.Msg_Loading_Loadfonts + "...";
            System.Threading.Thread.Sleep(200);

            LoadingProgress = 75.0;
            LoadingMsg = SchedulerResource.Msg_Loading_RegInfo + "...";
            System.Threading.Thread.Sleep(200); 

            LoadingProgress = 100.0;
            LoadingMsg = SchedulerResource.Msg_Loading_LoadingThanks;            
            
            // Reached only when every step succeeded; subscribers such as OnLoadingFinished run
            // synchronously on this background thread.
            if (finished != null)
            {
                finished(this, EventArgs.Empty);
            }
        }

        #endregion

        #region 登录

        public void DoContinue()
        {
            // Opens the main AppViewModel window centred on screen through the window manager
            // saved in the constructor, then tries to close this screen.
            WaitCursor.Show();

            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            var view = new AppViewModel();
            view.Deactivated += AppViewDeactivated;
            AppContext.Instance.windowManager.ShowWindow(view, null, settings);

            TryClose();
        }

        private void AppViewDeactivated(object sender, DeactivationEventArgs e)
        {
            TryClose();
        }

        #endregion


        /// <summary>
        /// Returns the enum name as text for binding: "Hidden" while loading and "Visible"
        /// afterwards.
        /// </summary>
        public String LoginBtnVisible { get { return _isLoading ? Visibility.Hidden.ToString() : Visibility.Visible.ToString(); } }

        public String LoadingMsg { 
            // While loading it returns the last step message; afterwards it returns ExpireInfo, so
            // setting it then changes only the stored field.
            get { return _isLoading ? _loadingMsg : ExpireInfo; }
            set { _loadingMsg = value; NotifyOfPropertyChange(() => LoadingMsg); }
        }

        public String ExpireInfo
        {
            // A status of Ok gives the thanks message; any other license status gives the server
            // trial text.
            get { return LicenseManager.Instance.GetLicenseStatus(MyProduct.Server).Equals(LicenseStatus.Ok) ? SchedulerResource.Msg_Loading_LoadingThanks : SchedulerResource.Msg_Loading_ServerTrialInfo; }
        }
        #endregion

        public void DoClose() { TryClose(); }

        /// <summary>
        /// Escape closes the screen at any time; Return continues to the main window only once
        /// loading has finished.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e) {
            if (e.Key.Equals(Key.Escape)) DoClose();
            if (e.Key.Equals(Key.Return)) 
            {
                if (!_isLoading)
                {
                    DoContinue();
                }
            }
        }
    }
}
