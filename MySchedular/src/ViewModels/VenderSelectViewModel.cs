/*
 * Backs a dialog that lists branch configurations and reports which one was picked. DoSelect
 * closes and keeps SelectedItem. Escape clears SelectedItem to null before closing, so a null
 * selection marks a cancelled pick.
 */
using AppResource;
using MySchedular.Com;
using MySchedular.Views;
using RemoteDto;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels
{
    [Export(typeof(VenderSelectViewModel))]
    public class VenderSelectViewModel : ManagedViewModel<VenderSelectView>
    {
        /// <summary>
        /// Private store behind Items.
        /// </summary>
        List<VenderCfgDto> _items {
            get;
            set;
        }

        private string _displayName = "Select from branches...";
        public override string DisplayName { get { return _displayName; } set { _displayName = value; } }

        protected override void RefreshView()
        {
        }
        public List<VenderCfgDto> Items
        {
            get { return _items; }
            set { _items = value; NotifyOfPropertyChange(() => Items); }
        }

        VenderCfgDto _selectedItem;
        public VenderCfgDto SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; NotifyOfPropertyChange(() => SelectedItem); }
        }

        /// <summary>
        /// Closes with whatever is currently selected, which may be null if nothing was clicked.
        /// </summary>
        public void DoSelect()
        {
            TryClose();
        }

        public void PreviewKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Escape))
            {
                SelectedItem = null;
                TryClose();
            }
        }
    }
}
