/*
 * Runs a dialog that lets the user pick one consumable pre-purchased item belonging to a client.
 * LoadData fetches the client's items through a FindConsumableInStoreItemsByClientId event and
 * keeps those not named in excludedItems. The view binds InStoreItems and SelectedInStoreItem, and
 * IsItemSelected is derived from the selection. The dialog closes through DoOk, DoSelect, DoClose
 * or Escape, and the caller reads IsCancelled and SelectedInStoreItem afterwards.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using AppDto = Dto;
using AppResult = AppEvent.Result;
using AppHelper = MySchedular.Util;
using Caliburn.Micro;
using System.ComponentModel;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    using AppResource = AppResource;
    using AppEvent = AppEvent.Event;
    [Export(typeof(InStoreItemSelectViewModel))]
    public class InStoreItemSelectViewModel : Screen
    {
        #region Data Members

        /// <summary>
        /// Starts true and only DoOk sets it to false, so closing through DoClose, Escape or any
        /// other path reports a cancel.
        /// </summary>
        public bool IsCancelled = true;

        private string _displayName = AppResource.SchedulerResource.DisplayName_InStoreItemSelect;
        /// <summary>
        /// The setter stores the value without raising a change notification.
        /// </summary>
        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }
        
        private BindableCollection<AppDto.PrePurchasedItemDto> _inStoreItems;
        public BindableCollection<AppDto.PrePurchasedItemDto> InStoreItems
        {
            get { return _inStoreItems; }
            set
            {
                _inStoreItems = value;
                this.NotifyOfPropertyChange(() => InStoreItems);
                this.NotifyOfPropertyChange(() => IsItemSelected);
            }
        }
        public void LoadData(String clientId, String excludedItems)
        {
            AppHelper.WaitCursor.Show();
            AppResult.InStoreEventResult eventResult = (AppResult.InStoreEventResult)new AppHelper.EventDispatcher().Dispatch(
                                    new AppEvent.InStoreEvent(AppEvent.InStoreEvent.FindConsumableInStoreItemsByClientId) { 
                                                                                                                    ClientId = clientId 
                                                                                                                            });

            if (!eventResult.Success)
            {
                AppHelper.PopUpUtil.Error(eventResult.Msg);
                return;
            }
            // Reached only on success; on failure InStoreItems keeps its previous value.
            InStoreItems = new BindableCollection<AppDto.PrePurchasedItemDto>();
            
            foreach (AppDto.PrePurchasedItemDto item in eventResult.Items)
            {
                // excludedItems is a single string tested with String.Contains. With "12,34", an
                // item whose Id is "34" is dropped, and a null string excludes nothing.
                if (excludedItems == null || !excludedItems.Contains(item.Id))
                {
                    InStoreItems.Add(item);
                }
            }
        }

        private AppDto.PrePurchasedItemDto _selectedInStoreItem;
        public AppDto.PrePurchasedItemDto SelectedInStoreItem
        {
            get { return _selectedInStoreItem; }
            set
            {
                _selectedInStoreItem = value;
                this.NotifyOfPropertyChange(() => SelectedInStoreItem);
                this.NotifyOfPropertyChange(() => IsItemSelected);
            }
        }
        #endregion
        public void DoSelect()
        {
            // With no selection nothing happens and the dialog stays open.
            if (SelectedInStoreItem == null)
            {
                return;
            }
            DoOk();
        }

        public void DoOk()
        {
            IsCancelled = false;
            TryClose();
        }

        public void DoClose()
        {
            TryClose();
        }

        /// <summary>
        /// Only Escape acts here, and closing this way leaves IsCancelled true.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoClose();
            }
        }

        /// <summary>
        /// Computed from SelectedInStoreItem, so it has no backing field and relies on the
        /// selection setter raising its notification.
        /// </summary>
        public bool IsItemSelected
        {
            get { return SelectedInStoreItem != null; }
        }
    }
}
