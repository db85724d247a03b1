/*
 * Exposes read-only server facts for the basic information tab. Each getter reads live from the
 * license manager or the application context every time it is called.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using Common;
using MyServer.Com;
using AppContext = MyServer.Com.AppContext;
using LicenseManager = Common.Util.LicenseManager;

using Common.Util;
using AppResource;
using MyServer.Util;
using MyServer.Views;

namespace MyServer.ViewModels
{
    [Export(typeof(BasicInfoTabViewModel))]
    public class BasicInfoTabViewModel : BaseViewModel<BasicInfoTabView>
    {
        private String _serverLicenseStr = null;

        protected override void RefreshView()
        {
        }

        //Properties
        public String ServerName { get { return LicenseManager.Instance.ProductTitle; } }

        public String ServerVer { get { return LicenseManager.Instance.ProductVer; } }

        public String DbVer { get { return LicenseManager.Instance.DbVersion; } }

        /// <summary>
        /// Depends on AppContext.serverCfg, which the startup screen loads from the server
        /// configuration file.
        /// </summary>
        public String ServerIp {  get{ return AppContext.Instance.serverCfg.ServerIp; } }

        public int ServerPort { get { return AppContext.Instance.serverCfg.ServerPort; } }

        public int MaxClients { get { return AppContext.Instance.MaxClients; } }

        /// <summary>
        /// A negative limit means unlimited: -1 shows the C_Unlimit text, while 0 or 25 show the
        /// number itself.
        /// </summary>
        public String MaxCustomers { get { return AppContext.Instance.MaxCustomers >= 0 ? AppContext.Instance.MaxCustomers.ToString() : SchedulerResource.C_Unlimit; } }

        public String MaxResources { get { return AppContext.Instance.MaxResources >= 0 ? AppContext.Instance.MaxResources.ToString() : SchedulerResource.C_Unlimit; } }

        public int ProcessThread { get { return AppContext.Instance.ProcessThread; } }

        public String LicenseStr
        {
            // The getter always returns the server product's key from the license manager.
            get { return LicenseManager.Instance.GetLiceneKey(MyProduct.Server); }
            set { _serverLicenseStr = value; }
        }

        public void UpdateLicense()
        {
        }
    }
}
