/*
 * A dialog that lists billable sale records for one client so the user can pick one. LoadData
 * fills Items from a SaleEvent query, and the view binds SelectedItem. The caller reads
 * IsCancelled and SelectedItem once the dialog closes. Only DoOk, reached directly or through
 * DoSelect, clears IsCancelled, so closing any other way leaves it true.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Windows.Input;
using AppResource;
using Caliburn.Micro;
using Dto;
using AppEvent.Event;
using AppEvent.Result;
using MySchedular.Util;
using MySchedular.Views;

namespace MySchedular.ViewModels
{
    [Export(typeof (BillableItemSelectViewModel))]
    public class BillableItemSelectViewModel : ManagedViewModel<BillableItemSelectView>
    {
        private string _displayName = SchedulerResource.DisplayName_BillableItems;
        private BindableCollection<SaleRecordDto> _items;
        private SaleRecordDto _selectedItem;

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        public BindableCollection<SaleRecordDto> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        public SaleRecordDto SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        public bool IsCancelled = true;

        public void LoadData(string clientId, string excludedItems)
        {
            WaitCursor.Show();

            var result = (SaleEventResult) new EventDispatcher().Dispatch(new SaleEvent(SaleEvent.FindBillableItemByClientId) {ClientId = clientId, VenderId = CurrentUser.Vender.Id});
            // On failure Items is left unchanged, which means it is null if no earlier call has
            // filled it.
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            Items = new BindableCollection<SaleRecordDto>();
            foreach (var dto in result.SaleRecords)
            {
                // excludedItems is one string, so a record is dropped when its Id occurs anywhere
                // in it as a substring. Records of other vendors are dropped as well, even though
                // the query already carries the vendor id.
                if ((excludedItems == null || !excludedItems.Contains(dto.Id)) && dto.VenderId.Equals(CurrentUser.Vender.Id))
                    Items.Add(dto);
            }
        }

        public void DoSelect()
        {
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
        /// Escape goes through DoClose, so the caller sees it as a cancel.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoClose();
            }
        }

        protected override void RefreshView()
        {
        }
    }
}
