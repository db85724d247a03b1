/*
 * Backs the settings window, exposing a bindable tab collection and a selected-tab index that the
 * view reads through property-change notifications. Escape closes the window, and one visibility
 * property hides content when the current vender is a coop.
 */
using Caliburn.Micro;
using System.ComponentModel.Composition;
using MySchedular.Views;
using AppResource;
using System.Windows.Input;
using AppEvent;
using AppEvent.Event;
using AppEvent.Result;
using Common.Util;
using System.Web;
using System.Windows;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Settings screen whose tab pages are picked by SelectedIndex. The five Select methods below
    /// set it to 0 to 4.
    /// </summary>
    [Export(typeof(AppCfgViewModel))]
    public class AppCfgViewModel: ManagedViewModel<AppCfgView>
    {
        private BindableCollection<PropertyChangedBase> _cfgTabModels { get; set; }
        private string _displayName = SchedulerResource.C_Setting;
        /// <summary>
        /// -1 lies outside the 0 to 4 range set by the Select methods, so no tab is chosen until
        /// one of them runs.
        /// </summary>
        private int _selectedIndex = -1;

        protected override void RefreshView()
        {
            // Each time the view is refreshed, keyboard focus moves to the SelectAppCfg element.
            ThisView.SelectAppCfg.Focus();
        }

        public override string DisplayName
        {
            get
            {
                return _displayName;
            }

            set
            {
                _displayName = value;
            }
        }

        public BindableCollection<PropertyChangedBase> CfgTabModels
        {
            get { return _cfgTabModels; }
            set
            {
                _cfgTabModels = value;
                NotifyOfPropertyChange(() => CfgTabModels);
            }
        }

        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }

            set
            {
                // The change notification below is what lets a bound view switch pages when a
                // Select method sets this value.
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }

        public void SelectAppCfg()
        {
            SelectedIndex = 0;
        }

        public void SelectVenderCfg()
        {
            SelectedIndex = 1;
        }

        public void SelectOtherCfg()
        {
            SelectedIndex = 2;
        }

        public void SelectDyFieldCfg()
        {
            SelectedIndex = 3;
        }

        public void SelectNotifyCfg()
        {
            SelectedIndex = 4;
        }


        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Only Escape acts; every other key is ignored.
            if (e.Key.Equals(Key.Escape))
            {
                TryClose();
            }
        }

        public Visibility NotVisibleForCoop
        {
            get
            {
                // Returns Visible for non-coop venders and Collapsed for coop ones, so bound
                // content shows only for non-coop accounts.
                if (!CurrentUser.Vender.IsCoop)
                {
                    return Visibility.Visible;
                }
                else
                    return Visibility.Collapsed;
            }
        }

    }
}
