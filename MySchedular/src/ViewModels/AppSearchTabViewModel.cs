/*
 * Backs a search-result tab exported through MEF. It holds a list of result strings and the
 * currently selected one, and raises change notifications so the bound view updates. SetTabItem
 * puts the localized search-result title on whichever tab hosts it.
 */
using MySchedular.Other;
using MySchedular.Views;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using AppResource;

namespace MySchedular.ViewModels
{
    [Export(typeof(AppSearchTabViewModel))]
    public class AppSearchTabViewModel : ManagedViewModel<AppSearchTabView>, TabModelIntf
    {
        private IList<string> _items;
        private string _selectedItem;

        public SchedulerTabViewModel ModelParent { get; set; }

        public override string DisplayName
        {
            get { return SchedulerResource.Title_Search_Result; }
        }

        /// <summary>
        /// Left empty, so refreshing the view changes nothing.
        /// </summary>
        protected override void RefreshView() { }

        public void SetTabItem(TabItem tab)
        {
            if (tab == null) return;
            // A ClosableTab shows its caption through Title, so the title goes there instead of
            // Header.
            if (tab is ClosableTab)
            {
                (tab as ClosableTab).Title = DisplayName;
            }
            else
            {
                tab.Header = DisplayName;
            }
        }

        public IList<string> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                // The notification fires on every assignment, even when the same list is assigned
                // again.
                NotifyOfPropertyChange(() => Items);
            }
        }

        public string SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }
    }
}
