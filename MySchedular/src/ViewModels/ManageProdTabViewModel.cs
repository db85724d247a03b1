/*
 * Backs a merchandise tab that loads the full product list in one request, keeps one selected row,
 * and deletes, edits or creates products through product events sent with an EventDispatcher. Edit
 * and create open a modal ProductEditViewModel and send a Merge event only when the dialog reports
 * Saved. After a merge, the product returned by the server updates the list in place, while a
 * delete reloads the whole list.
 */
using System.Dynamic;
using Caliburn.Micro;
using MySchedular.Com;
using MySchedular.Other;
using MySchedular.Util;
using MySchedular.Views;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using RemoteDto;
using System;
using System.Windows;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManageProdTabViewModel))]
    public class ManageProdTabViewModel : ManagedViewModel<ManageProdTabView>
    {
        public override string DisplayName
        {
            get { return AppResource.SchedulerResource.C_Merchandise; }
        }

        public bool ItemSelected
        {
            get { return this._selectedItem != null; }
        }

        private BindableCollection<ProdListItemModel> _items;
        public BindableCollection<ProdListItemModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                this.NotifyOfPropertyChange(() => Items);
            }
        }
        private ProdListItemModel _selectedItem;
        public ProdListItemModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                this.NotifyOfPropertyChange(() => SelectedItem);
                this.NotifyOfPropertyChange(() => ItemSelected);
            }
        }

        /// <summary>
        /// Clears the selection, fetches all products, wraps each in a row model and selects the
        /// first. On failure an error popup is shown, the previous Items stay in place and nothing
        /// is selected.
        /// </summary>
        public void DoRefresh()
        {
            WaitCursor.Show();
            if (!this.CheckAccount())
                return;
            
            this.SelectedItem = null;

            var eventDispatcher = new EventDispatcher();
            var event1 = new ProductEvent(ProductEvent.FindAll);
            var event12 = (ProductEventResult)eventDispatcher.Dispatch(event1, null);

            if (!event12.Success)
            {
                PopUpUtil.Error(event12.Msg);
                return;
            }
            var items = new BindableCollection<ProdListItemModel>();
            foreach (var p in event12.Products)
            {
                items.Add(new ProdListItemModel() { Data = p });
            }
            Items = items;
            if (items.Count > 0)
                SelectedItem = items[0];
        }

        /// <summary>
        /// Needs a selected item and a Yes to the confirmation; after a successful delete the list
        /// is fetched again instead of removing the row locally.
        /// </summary>
        public void DoDelete()
        {
            WaitCursor.Show();
            if (this.SelectedItem == null)
                return;
            if (!this.CheckAccount())
                return;

            if (PopUpUtil.YesOrNo(AppResource.SchedulerResource.Msg_ConfirmToRemove))
            {
                var eventDispatcher = new EventDispatcher();
                var event1 = new ProductEvent(ProductEvent.DeleteById);
                event1.ProductId = this.SelectedItem.Data.Id;
                var event12 = (ProductEventResult)eventDispatcher.Dispatch(event1, null);

                if (HasErrorWithMsg(event12))
                    return;
                else
                    this.DoRefresh();
            }
        }

        /// <summary>
        /// Expects SelectedItem to be set. The dialog is given the selected product with IsCreating
        /// false; if the dialog is closed without Saved, no event is sent.
        /// </summary>
        public void DoEdit()
        {
            WaitCursor.Show();
            if (!this.CheckAccount())
                return;

            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            var viewModel = new ProductEditViewModel();
            viewModel.PrepareData();
            viewModel.Product = SelectedItem.Data;
            viewModel.IsCreating = false;

            MySchedular.Com.AppContext.Instance.windowManager.ShowDialog(viewModel, null, settings);

            if (viewModel.Saved)
            {
                var eventDispatcher = new EventDispatcher();
                var event1 = new ProductEvent(ProductEvent.Merge);
                event1.product = viewModel.Product;
                var event12 = (ProductEventResult)eventDispatcher.Dispatch(event1, null);
                if (HasErrorWithMsg(event12))
                    return;

                // The row's data is replaced with the product returned by the merge rather than
                // the one held by the dialog.
                SelectedItem.Data = event12.Product;
            }
        }

        /// <summary>
        /// Starts the dialog with a new product named by the default merchandise label. After a
        /// successful merge the returned product is appended as a row and selected, without
        /// reloading the list.
        /// </summary>
        public void DoCreate()
        {
            WaitCursor.Show();
            if (!this.CheckAccount())
                return;

            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            var viewModel = new ProductEditViewModel();
            viewModel.PrepareData();
            viewModel.Product = new MyProductDto() { Name = AppResource.SchedulerResource.C_New_Merchandise };
            viewModel.IsCreating = true;

            MySchedular.Com.AppContext.Instance.windowManager.ShowDialog(viewModel, null, settings);

            if (viewModel.Saved)
            {
                var eventDispatcher = new EventDispatcher();
                var event1 = new ProductEvent(ProductEvent.Merge);
                event1.product = viewModel.Product;
                var event12 = (ProductEventResult)eventDispatcher.Dispatch(event1, null);
                if (!event12.Success)
                {
                    PopUpUtil.Error(event12.Msg);
                    return;
                }
                var item = new ProdListItemModel() { Data = event12.Product };
                Items.Add(item);
                this.SelectedItem = item;
            }
        }

        /// <summary>
        /// Left empty; rows are refreshed through Items and SelectedItem.
        /// </summary>
        protected override void RefreshView()
        {
            ;
        }
    }
}
