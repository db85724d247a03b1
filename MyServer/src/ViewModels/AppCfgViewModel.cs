/*
 * Settings screen that holds a collection of tab view models and the index of the selected tab.
 * SelectAppCfg and SelectOtherCfg switch tabs by index, and each activation moves keyboard focus
 * to the view's SelectAppCfg element.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using Caliburn.Micro;
using MyServer.Views;

namespace MyServer.ViewModels
{
    [Export(typeof (AppCfgViewModel))]
    public class AppCfgViewModel : BaseViewModel<AppCfgView>
    {
        private string _displayName = AppResource.SchedulerResource.C_Setting;
        private BindableCollection<PropertyChangedBase> _cfgTabModels;
        /// <summary>
        /// A value of -1 means no tab is selected until a select method or the binding sets it.
        /// </summary>
        private int _selectedIndex = -1;

        protected override void RefreshView()
        {
            // Runs from BaseViewModel.OnActivate and needs the view to be attached already,
            // because ThisView casts GetView's result.
            ThisView.SelectAppCfg.Focus();
        }

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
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
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
            }
        }

        public void SelectAppCfg()
        {
            // Index 0 selects the first entry of the bound tabs and index 1 the second, so the
            // order of CfgTabModels decides which tab each method shows.
            SelectedIndex = 0;
        }

        public void SelectOtherCfg()
        {
            SelectedIndex = 1;
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape)) TryClose();
        }
    }
}
