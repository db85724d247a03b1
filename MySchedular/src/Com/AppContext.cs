// The screens import both System and MySchedular.Com; AppContext means this one.
global using AppContext = MySchedular.Com.AppContext;
using System;
using System.Threading;
using Caliburn.Micro;
using Dto;
using Microsoft.Extensions.Caching.Memory;
using MySchedular.Util;
using MySchedular.ViewModels;

namespace MySchedular.Com
{
    /// <summary>
    /// What the screens of one client share: the window manager and shell, the way to the backend
    /// (EventController in the local edition, connProxy in the cloud one), the loaded settings and
    /// the signed-in account.
    /// </summary>
    public class AppContext
    {
        private static AppContext instance;
        private AppContext() {}

        public static AppContext Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AppContext();
                }
                return instance;
            }
        }

        public IWindowManager windowManager;
        public AppViewModel appViewModel;
        public MsgWindowViewModel msgViewModel;

        /// <summary>
        /// Set by the local edition: events then run in this process.
        /// </summary>
        public AppEvent.IEventController EventController;

        /// <summary>
        /// The cloud edition's server; events go to it when no EventController is set.
        /// </summary>
        public MyClientProxy connProxy;

        /// <summary>
        /// Only the cloud edition connects it (at login); until then it keeps the screens'
        /// registrations and notices without sending them.
        /// </summary>
        public SigRClient sigRClient = new SigRClient(null, null);

        public bool IsClient;

        public AppCfgDto appCfg;
        public OtherCfg otherCfg;
        public NotifyCfg notifyCfg;
        public LocalService.LocalCfg localCfg;

        public string CopyApptId;
        public string CutApptId;

        public IMemoryCache ObjectCache = new MemoryCache(new MemoryCacheOptions());

        private VenderCfgDto _vender;

        /// <summary>
        /// The store worked in: the one set at login, else the signed-in account's.
        /// </summary>
        public VenderCfgDto Vender
        {
            get
            {
                if (_vender != null) return _vender;
                AccountDto a = SignedInAccount;
                return a == null ? null : a.Vender;
            }
            set { _vender = value; }
        }

        /// <summary>
        /// The signed-in account as the screens write its dates, times and amounts: in its own
        /// time zone (this machine's when it has none).
        /// </summary>
        public RemoteDto.AccountDto Account
        {
            get
            {
                AccountDto a = SignedInAccount;
                return new RemoteDto.AccountDto
                {
                    Id = a == null ? null : a.Id,
                    Name = a == null ? null : a.Name,
                    Alias = a == null ? null : a.Alias,
                    TimeZone = a == null || string.IsNullOrEmpty(a.TimeZone) ? TimeZoneInfo.Local.Id : a.TimeZone
                };
            }
        }

        private static AccountDto SignedInAccount
        {
            get
            {
                CustomIdentity identity = Thread.CurrentPrincipal == null ? null : Thread.CurrentPrincipal.Identity as CustomIdentity;
                return identity == null ? null : identity.Account;
            }
        }
    }
}
