/*
 * Shows estimates for review in a list whose contents depend on which of three menu entries is
 * chosen. Prepare builds the entries. Choosing one, through SelectedMenu, SelectedMenuIndex or
 * DoRefresh, sends a matching TreatProcEvent command on a background task. The results are applied
 * on the UI dispatcher, which replaces Items and restores the selection by Id. Prepare must run
 * before DoRefresh or SelectedMenuIndex, since both index into Menus.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Dto;
using Dto.Treat;
using Caliburn.Micro;
using MySchedular.Util;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManageReviewTabViewModel))]
    public class ManageReviewTabViewModel : ManagedViewModel<Views.ManageReviewTabView>
    {
        protected override void RefreshView()
        {
        }

        private string _displayName = "评估审核";

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        #region base methods

        private void refreshNewItems()
        {
            refreshItems(TreatProcEvent.GetEstisForReview);
        }

        private void refreshDeniedItems()
        {
            refreshItems(TreatProcEvent.GetDeniedEstis);
        }
        private void refreshApprovedItems()
        {
            refreshItems(TreatProcEvent.GetApprovedEstis);
        }

        /// <summary>
        /// Runs the dispatch on a thread-pool task so the window stays responsive. It hands the
        /// result back through Application.Current.Dispatcher.Invoke because the bound collection
        /// and selection must be changed on the UI thread.
        /// </summary>
        private void refreshItems(string cmd)
        {
            WaitCursor.Show();
            Task.Factory.StartNew(() =>
            {
                var result = (TreatProcEventResult)new EventDispatcher().Dispatch(new TreatProcEvent(cmd), null);
                if (result.Success)
                {
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        // Assigning a fresh collection raises the Items notification so the view
                        // rebinds, and each Add then raises its own collection-change event.
                        Items = new BindableCollection<TreatEstiDto>();
                        foreach (var pkg in result.Estis)
                            Items.Add(pkg);

                        // The reload holds new DTO instances, so the selection is matched by Id.
                        // For example, if Id 7 was selected and the new list still has Id 7, that
                        // new instance becomes SelectedItem. If no Id matches, SelectedItem keeps
                        // the previous instance.
                        if (SelectedItem != null)
                        {
                            foreach (var u in Items)
                                if (u.Id.Equals(SelectedItem.Id))
                                {
                                    SelectedItem = u;
                                    break;
                                }
                        }
                        else
                        {
                            // With nothing selected, the first entry is picked, and an empty
                            // result leaves the selection null.
                            SelectedItem = Items.Count > 0 ? Items[0] : null;
                        }
                    });
                }
                else
                    PopUpUtil.Error(result.Msg);
            });
        }
        #endregion

        #region properties
        #region display items
        private BindableCollection<TreatEstiDto> _items;

        public BindableCollection<TreatEstiDto> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        private TreatEstiDto _selectedItem;

        public TreatEstiDto SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }
        #endregion

        #region query
        /// <summary>
        /// Reloads by assigning the first menu entry again, which always runs the setter and loads
        /// the pending list, whatever tab was showing before.
        /// </summary>
        public void DoRefresh()
        {
            WaitCursor.Show();
            SelectedMenu = Menus[0];
        }
        #endregion
        public void DoOpen()
        {
            WaitCursor.Show();

        }
        #region menu

        private IList<ComboBoxListItem> _menus;

        public IList<ComboBoxListItem> Menus
        {
            get { return _menus; }
            set
            {
                _menus = value;
                NotifyOfPropertyChange(() => Menus);
            }
        }
        private ComboBoxListItem _selectedMenu;

        public ComboBoxListItem SelectedMenu
        {
            get { return _selectedMenu; }
            set
            {
                _selectedMenu = value;
                NotifyOfPropertyChange(() => SelectedMenu);
                // Clearing the selection stops here without a load.
                if (_selectedMenu == null) return;
                WaitCursor.Show();
                // Ids "0", "1" and "2" must match the entries built in Prepare; any other Id sets
                // the menu without loading anything.
                if (_selectedMenu.Id.Equals("0")) refreshNewItems();
                if (_selectedMenu.Id.Equals("1")) refreshDeniedItems();
                if (_selectedMenu.Id.Equals("2")) refreshApprovedItems();
            }
        }

        /// <summary>
        /// Write-only: the view sets a position, which is mapped to an entry of _menus. An index
        /// outside the list, or a call before Prepare, throws.
        /// </summary>
        public int SelectedMenuIndex
        {
            set { SelectedMenu = _menus[value]; }
        }
        #endregion

        #endregion
        #region operations

        /// <summary>
        /// Only fills Menus; the Menus setter selects nothing, so no list loads until a menu entry
        /// is chosen.
        /// </summary>
        public void Prepare()
        {
            var menus = new List<ComboBoxListItem>();
            menus.Add(new ComboBoxListItem { Id = "0", Display = "待审核" });

            menus.Add(new ComboBoxListItem { Id = "1", Display = "审核不通过" });

            menus.Add(new ComboBoxListItem { Id = "2", Display = "审核通过" });

            Menus = menus;
        }
        #endregion
    }
}
