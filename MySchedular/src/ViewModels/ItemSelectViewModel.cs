/*
 * A modal list picker. The caller fills Items and shows the dialog, then reads IsCancelled and
 * SelectedItem once it closes. IsCancelled starts true and only DoOk sets it to false, so Escape
 * or DoClose leave it true. Return and SelectItem both confirm through DoOk.
 */
using AppResource;
using Caliburn.Micro;
using MySchedular.Other;
using MySchedular.Views;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels
{
    [Export(typeof(ItemSelectViewModel))]
    public class ItemSelectViewModel : ManagedViewModel<ItemSelectView>
    {
        private string _displayName = SchedulerResource.Msg_Select_One_From_List;
        public override string DisplayName { get { return _displayName; } set { _displayName = value; } }

        private ListItemModel _selectedItem;
        private List<ListItemModel> _items;
        public bool IncludeInactive;
        public bool IsCancelled = true;
        public List<ListItemModel> Items
        {
            get => _items;
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        public ListItemModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                // IsItemSelected is computed from SelectedItem, so it has to be re-notified here
                // for bindings to update.
                NotifyOfPropertyChange(() => IsItemSelected);
            }
        }

        /// <summary>
        /// Confirms only when a row is selected; with no selection nothing happens.
        /// </summary>
        public void SelectItem()
        {
            if (SelectedItem == null)
            {
                return;
            }
            DoOk();
        }

        public bool IsItemSelected
        {
            get
            {
                return SelectedItem != null;
            }
        }

        public void DoOk()
        {
            // When nothing is selected, DoOk falls back to the first entry of Items. Items must
            // then hold at least one entry, so pressing Return with no selection returns Items[0].
            IsCancelled = false;
            if (SelectedItem == null) { SelectedItem = Items[0]; }
            this.TryClose();
        }

        public void DoClose()
        {
            this.TryClose();
        }

        public void PreviewKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Escape))
            {
                DoClose();
            }
            if (e.Key.Equals(System.Windows.Input.Key.Return))
            {
                DoOk();
            }
        }

        protected override void RefreshView()
        {
        }
    }
}
