/*
 * Runs the cloud client's startup before login. Activation starts a BackgroundWorker whose load
 * ensures the local folders and config, collects server addresses from the app definition file,
 * and keeps the fastest reachable one as the shared connection. It then has AutoUpdater check the
 * server's /release data while load polls for the result, so the parse callback and the polling
 * loop share waitForUpdate and forceUpdate across threads. When the worker completes, the login
 * window is shown and this screen closes.
 */
using Caliburn.Micro;
using Common;
using Common.Util;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.ViewModels;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Dynamic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using AppResource;
using LocalService;
using StartClient.Views;
using StartClient.Util;
using AutoUpdaterDotNET;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.IO;
using AppContext = MySchedular.Com.AppContext;
using ProdManager = MySchedular.Util.ProdManager;

namespace StartClient.ViewModels
{
    [Export(typeof(LoadingViewModel))]
    public class LoadingViewModel : BaseViewModel<LoadingView>
    {
        private string _displayName;
        private BackgroundWorker bg = null;
        private bool hasUpdate = false;
        private bool hasForcedUpdate = false;
        private bool updateInfoFail = false;
        private bool waitForUpdate = true;
        private bool forceUpdate = false;

        /// <summary>
        /// The stored _displayName is never returned; the title is always built from the product
        /// name.
        /// </summary>
        public override string DisplayName { get { return ProductName + " - Loading"; } set { _displayName = value; } }
        protected override void RefreshView()
        {
            NotifyOfPropertyChange(() => LoadingMsg);
        }
        private ReleaseUpdater updater = null;
        public string ProductName { get { return ProdManager.Instance.ProductToName(ProdManager.Instance.CurrentProd); } }
        public string ProductVersion { get { return SchedulerResource.C_Version + " " + ProdManager.Instance.ProductVer; } }

        private bool installUpdates = false;

        private List<string> appDef = new List<string>();
        [ImportingConstructor]
        public LoadingViewModel(IWindowManager windowManager) 
        {
            AppContext.Instance.windowManager = windowManager;

            // Selects the product whose name the title shows.
            ProdManager.Instance.CurrentProd = MyProd.Port365;

        }

        /// <summary>
        /// 在应用启动时, 加载基本数据, 包括
        /// 1. 本地目录和配置
        /// 2. 选择服务器
        /// 3. 检测版本更新
        /// </summary>
        private void load()
        {
            LoadingMsg = SchedulerResource.Msg_Loading_LoadingInit + "...";
            if (!Directory.Exists(AppUtil.InstanceRoot))
            {
                Directory.CreateDirectory(AppUtil.InstanceRoot);
            }
            if (!Directory.Exists(AppUtil.AppDataPath))
            {
                Directory.CreateDirectory(AppUtil.AppDataPath);
                GrantAccess(AppUtil.AppDataPath);
            }
            if (!Directory.Exists(AppUtil.AppDataPath))
            {
                Directory.CreateDirectory(AppUtil.AppDataPath);
                GrantAccess(AppUtil.AppDataPath);
            }
            // A missing local config is written with defaults through the local service rather
            // than copied from a preset.
            if (!File.Exists(AppUtil.LocalCfgPath))
            {
                new LocalAppMainService().updateLocalCfg(new LocalCfg
                {
                    ShowCancelled = false,
                });
            }

            try
            {
                foreach (string line in File.ReadAllLines(AppUtil.AppDefFile))
                {
                    string[] sp = line.Split('=');
                    if (sp[0].Equals("ConnStr"))
                    {
                        appDef.Add(sp[1]);
                    }
                }
            }
            catch { }
            // With no usable entry the default server is added, so the list is never empty below.
            if (appDef.Count < 1)
            {
                
                appDef.Add("https://www.cloud-server.example");
            }

            LoadingMsg = SchedulerResource.Msg_Loading_LoadingAppCfg + "...";

            MyClientProxy fastestProxy = null;

            // 尝试打开
            if (appDef.Count > 0)
            {
                // Each host gets its own MyClientProxy, and their RespTime values are compared; a
                // negative time skips the host. Example: hosts answering in 120 and 80 keep the 80
                // one.
                foreach (string host in appDef) 
                {
                    MyClientProxy proxy = new MyClientProxy(host);

                    if (proxy.RespTime >= 0 && (fastestProxy == null || proxy.RespTime < fastestProxy.RespTime))
                    {
                        fastestProxy = proxy;
                    }
                }
            }
            // A best time of exactly 0 also counts as unreachable here. Environment.Exit ends the
            // process at once, skipping the rest of loading.
            if (fastestProxy == null || fastestProxy.RespTime <= 0)
            {
                PopUpUtil.Error("Server is not reachable.");
                Environment.Exit(-1);
            }
            AppContext.Instance.connProxy = fastestProxy;

            LoadingMsg = "Checking updates...";

            // Error reports and the skip and remind-later buttons are turned off, so the check
            // stays silent unless an update is offered.
            AutoUpdater.ReportErrors = false;
            AutoUpdater.ShowSkipButton = false;
            AutoUpdater.ShowRemindLaterButton = false;
            AutoUpdater.AppTitle = "LANSANO Business in Cloud";
            // new Version throws if ProductVer is not a dotted version string, and that throw
            // faults the worker.
            AutoUpdater.InstalledVersion = new Version(ProdManager.Instance.ProductVer);
            AutoUpdater.ParseUpdateInfoEvent += AutoUpdaterOnParseUpdateInfoEvent;


            // Start runs on its own task so this thread can poll; results arrive through
            // AutoUpdaterOnParseUpdateInfoEvent.
            Task.Factory.StartNew(() =>
            {
                AutoUpdater.Start(AppContext.Instance.connProxy.ServerUrl + "/release");
            });
            // Polls every 500 ms. The parse callback ends the loop by clearing waitForUpdate when
            // no newer version exists. Otherwise the loop ends once AutoUpdater stops running,
            // closing this screen first when the update was mandatory.
            while (waitForUpdate)
            {
                System.Threading.Thread.Sleep(500);
                if (!AutoUpdater.Running)
                {
                    if (waitForUpdate )
                    {
                        if ( forceUpdate)
                        {
                            TryClose();
                            return;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Handles the worker's completion, which follows load returning by any path. It waits 400
        /// ms, then shows the login window through the UI dispatcher and closes this screen.
        /// </summary>
        private void bg_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            //等待动画效果完成
            Thread.Sleep(400);

            dynamic settings = new ExpandoObject();
            LoginViewModel appViewModel = new LoginViewModel();
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                AppContext.Instance.windowManager.ShowWindow(appViewModel, null, settings);

            }));
            TryClose();

        }

        protected override void OnActivate()
        {
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnCurrentDomain_UnhandledException);

            // Installs the principal as the domain's default before any login can fill in its
            // identity.
            CustomPrincipal principal = new CustomPrincipal();
            AppDomain.CurrentDomain.SetThreadPrincipal(principal);

            // AppTitle depends on the product set in the constructor, so it is refreshed before
            // loading begins.
            NotifyOfPropertyChange(() => AppTitle);

            // The worker runs load off the UI thread; its completed handler then opens the login
            // window.
            bg = new BackgroundWorker();
            bg.DoWork += new DoWorkEventHandler(bg_DoWork);
            bg.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bg_RunWorkerCompleted);

            bg.RunWorkerAsync();
        }

        private void bg_DoWork(object sender, DoWorkEventArgs e)
        {
            load();
        }

        private void OnLoadingFinished(object sender, EventArgs args)
        {
            // Delay for 400ms so the animation can play
            System.Threading.Thread.Sleep(400);
            dynamic settings = new ExpandoObject();
            LoginViewModel appViewModel = new LoginViewModel();
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                AppContext.Instance.windowManager.ShowWindow(appViewModel, null, settings);
            }));
            TryClose();
        }

        public string _loadingMsg;
        /// <summary>
        /// Gets or sets the loading message.
        /// </summary>
        /// <value>
        /// The loading message.
        /// </value>
        public string LoadingMsg
        {
            // Falls back to a fixed text until load sets the first message.
            get { return _loadingMsg ?? "Loading..."; }

            set 
            {
                _loadingMsg  = value;
                NotifyOfPropertyChange(() => LoadingMsg);
            }
        }
        
        /// <summary>
        /// Gets the app title.
        /// </summary>
        /// <value>
        /// The app title.
        /// </value>
        public string AppTitle
        {
            get { return ProductName; }
        }

        private void OnCurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            PopUpUtil.Info(sender.ToString() + "\r\n" + e.ToString());
        }
        /// <summary>
        /// Uses the same rule as the local edition: Everyone gets full control, inherited only by
        /// the folder's direct children. It always returns true; failures throw.
        /// </summary>
        private bool GrantAccess(string fullPath)
        {
            DirectoryInfo dInfo = new DirectoryInfo(fullPath);
            DirectorySecurity dSecurity = dInfo.GetAccessControl();
            dSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl, InheritanceFlags.ObjectInherit | InheritanceFlags.ContainerInherit, PropagationFlags.NoPropagateInherit, AccessControlType.Allow));
            dInfo.SetAccessControl(dSecurity);
            return true;
        }
        
        

        private void DoClose()
        {
            TryClose();
        }
        #region Async description
        /// <summary>
        /// Parses the server's JSON release data, which has version, changelog, mandatory and url
        /// fields. A url that does not start with http is taken as relative to the server; for
        /// example, /files/setup.exe becomes ServerUrl followed by /files/setup.exe.
        /// </summary>
        private void AutoUpdaterOnParseUpdateInfoEvent(ParseUpdateInfoEventArgs args)
        {
            args.UpdateInfo = new UpdateInfoEventArgs();

            dynamic json = JsonConvert.DeserializeObject(args.RemoteData);

            if (json.version != null)
            {
                string s = json.version;
                string s1 = json.changelog;
                forceUpdate = json.mandatory;

                string s2 = json.url;


                args.UpdateInfo.CurrentVersion = new Version(s);
                args.UpdateInfo.ChangelogURL = s1;
                args.UpdateInfo.Mandatory = forceUpdate;
                args.UpdateInfo.DownloadURL = s2.StartsWith("http") ? s2 : AppContext.Instance.connProxy.ServerUrl + s2;
            }

            // No version in the data leaves CurrentVersion null, meaning nothing to install, so
            // waiting ends.
            if (args.UpdateInfo.CurrentVersion == null)
            {
                waitForUpdate = false;
                return;
            }

            Version version = args.UpdateInfo.CurrentVersion;

            // Example: remote 2.1.0 against installed 2.1.0 compares to 0, so there is no update
            // and waiting ends. Only a strictly newer version leaves waitForUpdate set for
            // AutoUpdater to offer the update.
            if (version.CompareTo(new Version(ProdManager.Instance.ProductVer)) <= 0)
            {
                string log = (args.UpdateInfo.CurrentVersion == null ? "" : args.UpdateInfo.CurrentVersion.ToString());
                AppUtil.Log(LogLevel.Trace, "不需要升级, 当前版本：" + ProdManager.Instance.ProductVer.ToString() + " ,可用版本： " + log, "LoadingViewModel");
                waitForUpdate = false;
                return;
            }

        }
        private void  AppViewDeactivated(object sender, DeactivationEventArgs e)
        {
            TryClose();
        }

        #endregion
    }
}
