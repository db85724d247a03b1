/*
 * License screen with two editable keys. It submits them together as an Update event, then reloads
 * the licence through a Load event, stores the result in LicenseManager and refreshes the view.
 * The module info for each product comes from LicenseManager, and LoadData fills the key fields
 * from the current licence.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using Caliburn.Micro;
using Common;
using Common.Util;
using MyServer.Util;
using MyServer.Views;

namespace MyServer.ViewModels
{
    [Export(typeof (LicenseViewModel))]
    public class LicenseViewModel : BaseViewModel<LicenseView>
    {
        private string _displayName = AppResource.SchedulerResource.DisplayName_License;
        private string _basicKey;
        private string _serverKey;

        /// <summary>
        /// The module info properties are computed getters with no setters, so this is how the view
        /// re-reads them after activation or an update.
        /// </summary>
        protected override void RefreshView()
        {
            NotifyOfPropertyChange(() => BasicKey);
            NotifyOfPropertyChange(() => BasicModuleInfo);
            NotifyOfPropertyChange(() => ServerKey);
            NotifyOfPropertyChange(() => ServerModuleInfo);
        }

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public void ChangeLicense()
        {
            // Null or empty keys are skipped and the rest are trimmed. For example, basic " A1 "
            // with an empty server key gives "A1", and keys A1 and B2 give "A1,B2".
            IList<string> keyList = new List<string>();
            if (!string.IsNullOrEmpty(_basicKey)) keyList.Add(_basicKey.Trim());
            if (!string.IsNullOrEmpty(_serverKey)) keyList.Add(_serverKey.Trim());

            var res =
                (LicenseEventResult)
                    new EventController().processEvent(new LicenseEvent(LicenseEvent.Update) {LicenseStr = string.Join(",", keyList)});
            // A failed Update shows its message and leaves the dialog open so the keys can be
            // corrected.
            if (!res.Success)
            {
                PopUpUtil.Error(res.Msg);
                return;
            }
            // Load runs only after a successful Update. If Load fails, the dialog closes after the
            // error and LicenseManager keeps its earlier licence string.
            var res1 = (LicenseEventResult)new EventController().processEvent(new LicenseEvent(LicenseEvent.Load));
            if (!res1.Success)
            {
                PopUpUtil.Error(res1.Msg);
                DoClose();
                return;
            }
            // Stored before RefreshView so the module info getters read the new licence.
            LicenseManager.Instance.LicenseStr = res1.LicenseStr;
            PopUpUtil.Info(AppResource.SchedulerResource.Msg_License_LicenseUpdated);
            RefreshView();
        }

        public string BasicKey
        {
            get { return _basicKey; }
            set
            {
                _basicKey = value;
                NotifyOfPropertyChange(() => BasicKey);
            }
        }

        public string BasicModuleInfo
        {
            get { return LicenseManager.Instance.ProductToName(MyProduct.QUAVOVIK); }
        }

        public string ServerKey
        {
            get { return _serverKey; }
            set
            {
                _serverKey = value;
                NotifyOfPropertyChange(() => ServerKey);
            }
        }

        public string ServerModuleInfo
        {
            get { return LicenseManager.Instance.ProductToName(MyProduct.Server); }
        }

        public void DoClose()
        {
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape)) DoClose();
        }

        public void LoadData()
        {
            // The setters raise change notifications, so the view's key fields show the loaded
            // keys.
            BasicKey = LicenseManager.Instance.GetLiceneKey(MyProduct.QUAVOVIK);
            ServerKey = LicenseManager.Instance.GetLiceneKey(MyProduct.Server);
        }


        public void Buy()
        {
            string url = "http://www.shop.example/quavovik/purchase";
            // A non-null result from OpenUrl is shown as an info popup, and null shows nothing.
            string res = AppUtil.OpenUrl(url);
            if (res!=null) PopUpUtil.Info(res);
        }
    }
}
