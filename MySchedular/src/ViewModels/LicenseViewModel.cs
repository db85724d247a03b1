/*
 * Backs the license window. LoadData fills the two key boxes from LicenseManager. ChangeLicense
 * saves the edited keys through EventDispatcher, reloads the stored license string into
 * LicenseManager and re-raises the bound properties. The module info texts are computed on each
 * read from LicenseManager's status and days left, so they change on screen only when RefreshView
 * notifies them. Buy and Trial open vendor pages in the browser and pop up any message that comes
 * back.
 */
using AppEvent.Event;
using Caliburn.Micro;
using Common;
using Common.Util;
using LocalService;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using LicenseEvent = AppEvent.Event.LicenseEvent;
using LicenseEventResult = AppEvent.Result.LicenseEventResult;
using ProdManager = MySchedular.Util.ProdManager;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels
{
    [Export(typeof(LicenseViewModel))]
    public class LicenseViewModel : BaseViewModel<LicenseView>
    {
        protected override void RefreshView()
        {
            NotifyOfPropertyChange(() => BasicKey);
            NotifyOfPropertyChange(() => BasicModuleInfo);
            NotifyOfPropertyChange(() => ServerKey);
            NotifyOfPropertyChange(() => ServerModuleInfo);
        }

        private string _displayName = AppResource.SchedulerResource.DisplayName_License;

        public override string DisplayName
        {
            get { return _displayName; }
            set
            {
                _displayName = value;
            }
        }

        /// <summary>
        /// Change product licensce
        /// </summary>
        public void ChangeLicense()
        {
            //save license to db

            IList<string> keyList = new List<string>();
            // Null or empty keys are skipped and the rest are trimmed before joining. For example
            // " A1 " and "B2" become "A1,B2", while two blank boxes save an empty list.
            if(!string.IsNullOrEmpty(_basicKey)) 
                keyList.Add(_basicKey.Trim());
            if(!string.IsNullOrEmpty(_serverKey)) 
                keyList.Add(_serverKey.Trim());
            // The Update result is ignored. Saving comes before the Load dispatch so
            // LicenseManager takes the string the store returns, not the raw input.
            EventDispatcher.Instance.Dispatch(new LicenseEvent(LicenseEvent.Update)
            {
                LicenseStr = string.Join(",", keyList)
            }, null);

            //re-load license from db
            LicenseEventResult result = (LicenseEventResult)EventDispatcher.Instance.Dispatch(new LicenseEvent(LicenseEvent.Load), null);
            // LicenseManager must hold the reloaded string before RefreshView runs, because both
            // module info getters read status and days left from it.
            LicenseManager.Instance.LicenseStr = result.LicenseStr;

            PopUpUtil.Info(AppResource.SchedulerResource.Msg_License_LicenseUpdated);
            RefreshView();
        }

        private string _basicKey = null;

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
            get
            {
                // There is no backing field. Status and days left are fetched anew on every read,
                // so the view sees a change only after NotifyOfPropertyChange.
                return ProdManager.Instance.ProductToName(MyProduct.ModBasic, LicenseManager.Instance.GetLicenseStatus(MyProduct.ModBasic), LicenseManager.Instance.getDaysLeft(MyProduct.ModBasic));
            }
        }

        private string _serverKey = null;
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
            get
            {
                return ProdManager.Instance.ProductToName(MyProduct.Server, LicenseManager.Instance.GetLicenseStatus(MyProduct.Server), LicenseManager.Instance.getDaysLeft(MyProduct.Server));
            }
        }

        /// <summary>
        /// Closes the window
        /// </summary>
        public void DoClose()
        {
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Escape closes the window the same way as the close button.
            if (e.Key.Equals(Key.Escape))
                DoClose();
        }

        public void LoadData()
        {
            // Assigning through the properties, not the fields, raises change notifications so the
            // bound key boxes update.
            BasicKey = LicenseManager.Instance.GetLiceneKey(MyProduct.ModBasic);
            ServerKey = LicenseManager.Instance.GetLiceneKey(MyProduct.Server);
        }

        public Visibility VisibleWhenClient
        {
            // VisibleWhenClient and VisibleWhenStandalone are exact opposites, so one of each pair
            // of bound elements shows in any mode.
            get { return AppContext.Instance.IsClient ? Visibility.Visible : Visibility.Collapsed; }
        }

        public Visibility VisibleWhenStandalone
        {
            get { return AppContext.Instance.IsClient ? Visibility.Collapsed : Visibility.Visible; }
        }

        #region Buy button

        public void Buy()
        {
            string url = "http://www.vendor.example/purchase";
            // A non-null result from OpenUrl is shown as an info popup, while null produces no
            // popup.
            string result = AppUtil.OpenUrl(url);
            if (result != null)
            {
                PopUpUtil.Info(result);
            }
        }

        public void Trial()
        {
            string url = "http://www.vendor.example/trial";
            string result = AppUtil.OpenUrl(url);
            if (result != null)
            {
                PopUpUtil.Info(result);
            }
        }
        #endregion
    }
}
