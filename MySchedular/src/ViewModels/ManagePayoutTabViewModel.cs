/*
 * Lists the current vendor's payouts and opens an edit dialog to add or change one. refreshItems
 * sends a FindItems event on a background task, then rebuilds Items and SelectedItem on the UI
 * dispatcher. Adding, editing, removing and picking the payout menu all lead to that refresh,
 * either directly or after the dialog reports Saved. Prepare has to run before SelectedMenuIndex
 * is set, because that setter indexes into Menus. Picking a menu also moves the view's tab control
 * to the menu's numeric Id.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Dto;
using MySchedular.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using MySchedular.Views;
using MySchedular.Com;
using System.Windows;
using System.Runtime.CompilerServices;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManagePayoutTabViewModel))]
    public class ManagePayoutTabViewModel : ManagedViewModel<ManagePayoutTabView>
    {
        private string _displayName = SchedulerResource.Title_Manage_Payout;
        private BindableCollection<PayoutDto> _items;
        private PayoutDto _selectedItem;

        private IList<ComboBoxListItem> _menus;
        private ComboBoxListItem _selectedMenu;

        protected override void RefreshView()
        {
                       
        }

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }        

        /// <summary>
        /// The query runs off the UI thread so the window stays responsive. The collection and
        /// selection updates go back through Dispatcher.Invoke because bound collections and change
        /// notifications belong to the UI thread. The method returns before any of this finishes.
        /// </summary>
        private void refreshItems()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // The cast assumes FindItems always answers with a PayoutEventResult, which is the
                // type that exposes the Items list.
                PayoutEventResult result = (PayoutEventResult)new EventDispatcher().Dispatch(
                    new PayoutEvent(PayoutEvent.FindItems)
                    {
                        VenderId = CurrentUser.Vender.Id
                    });

                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }

                Application.Current.Dispatcher.Invoke(() =>
                {
                    // Replacing the collection instead of clearing it means bindings get one Items
                    // change notification rather than one per added row.
                    Items = new BindableCollection<PayoutDto>();

                    foreach (PayoutDto c in result.Items)
                    {
                        Items.Add(c);
                    }

                    // The previous selection is re-pointed to the fresh object with the same Id.
                    // The return leaves the loop once it matches. If no row matches, the first row
                    // is chosen, or null when the list is empty.
                    if (SelectedItem != null)
                    {
                        foreach (var c in Items)
                        {
                            if (c.Id.Equals(SelectedItem.Id))
                            {
                                SelectedItem = c;
                                return;
                            }
                        }

                        // Example: the old selection had Id 7 and the refreshed rows have Ids 3
                        // and 5, so no row matches and the row with Id 3 becomes selected.
                        SelectedItem = Items.Count > 0 ? Items[0] : null;
                    }
                    else
                    {
                        SelectedItem = Items.Count > 0 ? Items[0] : null;
                    }
                });
            });
        }

        public BindableCollection<PayoutDto> Items
        {
            get { return _items; }
            set { _items = value; NotifyOfPropertyChange(() => Items); }
        }

        public PayoutDto SelectedItem
        {
            get { return _selectedItem; }
            set { _selectedItem = value; NotifyOfPropertyChange(() => SelectedItem); }
        }

        /// <summary>
        /// Shows the wait cursor, then starts the background refresh without waiting for it.
        /// </summary>
        public void DoRefresh()
        {
            WaitCursor.Show();
            refreshItems();
        }

        /// <summary>
        /// A new payout starts with the current time and the current vendor. isCreating set to true
        /// tells the editor this item is not stored yet.
        /// </summary>
        public void DoAdd()
        {
            WaitCursor.Show();

            PayoutDto item = new PayoutDto();
            item.PayoutDate = DateTime.Now;
            item.VenderId = CurrentUser.Vender.Id;            

            OpenEventEditor(item, true);
        }

        /// <summary>
        /// Deletion runs synchronously after the user confirms. A declined confirmation or a failed
        /// delete returns without refreshing. With no selection, the method goes straight to the
        /// refresh.
        /// </summary>
        public void DoRemove()
        {
            if (SelectedItem != null)
            {
                if (!PopUpUtil.YesOrNo(SchedulerResource.Msg_ConfirmToRemove))
                {
                    return;
                }

                IEventResult result = new EventDispatcher().Dispatch(
                new PayoutEvent(PayoutEvent.DeleteById)
                {
                    ItemId = SelectedItem.Id
                });

                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
            }

            refreshItems();
        }

        /// <summary>
        /// The record is fetched again by Id so the editor gets the stored version, not the list
        /// row. A successful result with a null Item is reported as not found.
        /// </summary>
        public void DoEdit()
        {
            if (SelectedItem != null)
            {
                WaitCursor.Show();

                PayoutEventResult result = (PayoutEventResult)new EventDispatcher().Dispatch(
                    new PayoutEvent(PayoutEvent.FindById)
                    {
                        ItemId = SelectedItem.Id
                    });

                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }

                if (result.Item == null)
                {
                    PopUpUtil.Error(SchedulerResource.C_ItemNotFound);
                    return;
                }

                OpenEventEditor(result.Item, false);
            }
        }

        private void OpenEventEditor(PayoutDto item, bool isCreating)
        {
            if (item == null)
            {
                PopUpUtil.Error(SchedulerResource.C_ItemNotFound);
            }

            // The ExpandoObject carries window properties that the window manager applies to the
            // dialog window. Here it centres the window on screen.
            dynamic setting = new System.Dynamic.ExpandoObject();
            setting.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            PayoutEditViewModel vm = new PayoutEditViewModel();
            vm.LoadData();
            vm.Item = item;
            vm.IsCreating = isCreating;

            // ShowDialog blocks until the dialog closes, so Saved is read only after the user is
            // done. Only a save triggers a refresh.
            AppContext.Instance.windowManager.ShowDialog(vm, null, setting);

            if (vm.Saved)
            {
                DoRefresh();
            }
        }


        public IList<ComboBoxListItem> Menus
        {
            get { return _menus; }
            set { _menus = value; NotifyOfPropertyChange(() => Menus); }
        }

        public ComboBoxListItem SelectedMenu
        {
            get { return _selectedMenu; }
            set
            {
                _selectedMenu = value;
                NotifyOfPropertyChange(() => SelectedMenu);
                if (_selectedMenu == null) return;

                // The menu Id also serves as the tab index, so Id "0" selects the first tab.
                // Convert.ToInt16 throws FormatException for an Id that is not numeric.
                ThisView.tabs.SelectedIndex = Convert.ToInt16(_selectedMenu.Id);               

                WaitCursor.Show();

                // Every non-null selection shows the wait cursor, but only menu "0" reloads the
                // payouts.
                if (_selectedMenu.Id.Equals("0"))
                {
                    refreshItems();
                }                
            }
        }

        public int SelectedMenuIndex
        {
            set
            {
                // This throws if Prepare has not filled Menus yet or if value is outside the list.
                SelectedMenu = _menus[value];
            }
        }

        public void Prepare()
        {
            var menus = new List<ComboBoxListItem>();
            // The single entry has Id "0", which maps to the first tab and to the payout reload in
            // SelectedMenu.
            menus.Add(new ComboBoxListItem() { Id = "0", Display = SchedulerResource.Msg_Manage_Payout });
            Menus = menus;
        }
    }
}
