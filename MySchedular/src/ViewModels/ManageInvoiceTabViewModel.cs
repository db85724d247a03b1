/*
 * Backs an invoice tab that lists invoices one page at a time, either for one client or with no
 * client id, and lets the user search, page, remove, edit, refund or open an invoice as a PDF.
 * DoRefresh is the central path: it copies the chosen page size into the current page model, sends
 * that model in a search event through an EventDispatcher, and assigns the returned page back to
 * PageModel. The PageModel setter then rebuilds the list rows and selects the first one. Search
 * and paging commands only change fields of the current page model before calling DoRefresh, so
 * PageModel and SelectedPageSize must be set before any of them run.
 */
using Caliburn.Micro;
using Common.Util;
using MySchedular.Com;
using MySchedular.Other;
using MySchedular.Util;
using MySchedular.Views;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using RemoteDto;
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManageInvoiceTabViewModel))]
    public class ManageInvoiceTabViewModel : ManagedViewModel<ManageInvoiceTabView>
    {
        /// <summary>
        /// Guards DoRefresh against re-entry while a search is running; every return path after it
        /// is set resets it to false.
        /// </summary>
        private bool _loading;
        public override string DisplayName
        {
            get
            {
                // Tab header, for example the invoice label followed by " >> " and the client's
                // NameAndNo when Cust is set, or the label alone when it is not.
                string str = AppResource.SchedulerResource.C_Invoice;
                if (this.Cust != null)
                    str += " >> " + this.Cust.NameAndNo;
                return str;
            }
        }

        private PagedItemListModel<InvoiceItem> _pageModel;

        public PagedItemListModel<InvoiceItem> PageModel
        {
            get { return _pageModel; }
            // Raises change notices for CurrentPage and PageInfo too, since both are read from
            // _pageModel. Items is always replaced with a new collection, so a null model or null
            // Items gives an empty list and leaves the selection untouched.
            set
            {
                this._pageModel = value;
                this.NotifyOfPropertyChange(() => PageModel);
                this.NotifyOfPropertyChange(() => CurrentPage);
                this.NotifyOfPropertyChange(() => PageInfo);

                var _items = new BindableCollection<InvoiceListItemModel>();
                if (this._pageModel != null && this._pageModel.Items != null)
                {
                    foreach (var item in this._pageModel.Items)
                    {
                        _items.Add(new InvoiceListItemModel() { Data = item });
                    }
                }
                Items = _items;
                if (_items.Count > 0)
                    SelectedItem = _items[0];
            }
        }

        public int CurrentPage
        {
            get
            {
                // Reports page 0 until a page model has been loaded.
                if (this._pageModel == null)
                    return 0;
                return this._pageModel.Current;
            }
        }

        private List<ComboBoxListItem> _pageSizes;

        public List<ComboBoxListItem> PageSizes
        {
            get { return _pageSizes; }
            set
            {
                _pageSizes = value;
                this.NotifyOfPropertyChange(() => PageSizes);
            }
        }

        private ComboBoxListItem _selectedPageSize;
        public ComboBoxListItem SelectedPageSize
        {
            get { return _selectedPageSize; }
            set
            {
                _selectedPageSize = value;
                this.NotifyOfPropertyChange(() => SelectedPageSize);
            }
        }

        public string PageInfo
        {
            get
            {
                // With a model holding 120 items this becomes "/" + page label + ", " + total
                // label + " 120"; without a model only the "/" + page label part is shown.
                var info = "/" + AppResource.SchedulerResource.C_Page;
                if (this._pageModel != null)
                    info = info + ", " + AppResource.SchedulerResource.C_Total + " " + this._pageModel.ItemsCount;
                return info;
            }
        }

        /// <summary>
        /// Offers page sizes 30 and 50 and selects 30. DoRefresh casts SelectedPageSize.Data to
        /// int, so this must run before the first refresh.
        /// </summary>
        public void PrepareDate()
        {
            List<ComboBoxListItem> pageSizes = new List<ComboBoxListItem>();
            pageSizes.Add(new ComboBoxListItem() { Display = "30", Data = 30 });
            pageSizes.Add(new ComboBoxListItem() { Display = "50", Data = 50 });
            PageSizes = pageSizes;
            SelectedPageSize = pageSizes[0];
        }

        public bool ItemSelected
        {
            get { return this._selectedItem != null; }
        }

        private BindableCollection<InvoiceListItemModel> _items;
        public BindableCollection<InvoiceListItemModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                this.NotifyOfPropertyChange(() => Items);
            }
        }
        private InvoiceListItemModel _selectedItem;
        public InvoiceListItemModel SelectedItem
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
        /// When null, the search event is sent with a null CustId and DisplayName shows only the
        /// invoice label.
        /// </summary>
        public ClientDto Cust { get; set; }

        public void DoSearch()
        {
            this.DoRefresh();
        }

        private string _searchStr;
        public string SearchStr
        {
            get { return this._searchStr; }
            set
            {
                this._searchStr = value;
                this.NotifyOfPropertyChange(() => SearchStr);
                // The filter is written straight into the current page model, which must already
                // exist; it only takes effect on the next DoRefresh.
                this.PageModel.FilterStr = this._searchStr;
            }
        }

        public void DoRefresh()
        {
            if (_loading)
                return;

            _loading = true;

            WaitCursor.Show();
            if (!this.CheckAccount())
            {
                _loading = false;
                return;
            }
 
            // The selection is cleared before the search, so commands bound to ItemSelected are
            // off while it runs; if the search fails, nothing is selected afterwards.
            this.SelectedItem = null;
            // Copies the page size on every refresh, so a new combo choice applies to the next
            // load without any other step.
            this.PageModel.PageSize = (int)this.SelectedPageSize.Data;

            var eventDispatcher = new EventDispatcher();
            var invEvent = new InvoiceEvent(InvoiceEvent.SearchPagesItems);
            invEvent.CustId = this.Cust == null ? null : this.Cust.Id;
            invEvent.Page = this.PageModel;
            invEvent.WithBalanceOnly = false;
            var invEventResult = (InvoiceEventResult)eventDispatcher.Dispatch(invEvent, null);

            if (!invEventResult.Success)
            {
                PopUpUtil.Error(invEventResult.Msg);
                _loading = false;
                return;
            }
            // The returned page replaces the whole model, which also rebuilds Items and selects
            // the first row through the PageModel setter.
            PageModel = invEventResult.Page;
            _loading = false;
        }

        /// <summary>
        /// Needs a selected item and a Yes to the confirmation. On success only the local row is
        /// removed; the page model and the total in PageInfo stay as they were until the next
        /// DoRefresh.
        /// </summary>
        public void DoRemove()
        {
            WaitCursor.Show();
            if (this.SelectedItem == null)
                return;
            if (!this.CheckAccount())
                return;

            if (PopUpUtil.YesOrNo(AppResource.SchedulerResource.Msg_ConfirmToRemove))
            {
                var eventDispatcher = new EventDispatcher();
                var invEvent = new InvoiceEvent(InvoiceEvent.DeleteById);
                invEvent.InvoiceId = this.SelectedItem.Data.Id;
                var invEventResult = (InvoiceEventResult)eventDispatcher.Dispatch(invEvent, null);

                if (!HasErrorWithMsg(invEventResult))
                {
                    this.Items.Remove(this.SelectedItem);
                    this.SelectedItem = null;
                }
            }
        }

        /// <summary>
        /// Expects SelectedItem to be set. It reloads the invoice by id, then builds a sale
        /// workspace with three AddTabModel calls in order (null, the sale tab holding the invoice
        /// with going back turned off, then the payment tab). It sets SelectedIndex to 1, calls
        /// OnModelChange, and opens the workspace as a new tab through AppContext.
        /// </summary>
        public void DoEdit()
        {
            WaitCursor.Show();
            if (!this.CheckAccount())
                return;

            var eventDispatcher = new EventDispatcher();
            var invEvent = new InvoiceEvent(InvoiceEvent.Find);
            invEvent.InvoiceId = this.SelectedItem.Data.Id;
            var invEventResult = (InvoiceEventResult)eventDispatcher.Dispatch(invEvent, null);
            if (HasErrorWithMsg(invEventResult))
                return;

            AppDoSaleTabViewModel appViewModel = new AppDoSaleTabViewModel();
            appViewModel.PrepareData();
            AppDoSaleTabView appView = new AppDoSaleTabView();

            appViewModel.AddTabModel(null);

            DoSaleTabViewModel tabModel1 = new DoSaleTabViewModel();
            tabModel1.LoadData();
            tabModel1.CanGoPrevious = false;
            tabModel1.ComplexInvoice = invEventResult.Invoice;

            appViewModel.AddTabModel(tabModel1);
            DoPaymentTabViewModel tabModel2 = new DoPaymentTabViewModel();
            tabModel2.LoadData();
            appViewModel.AddTabModel(tabModel2);

            appViewModel.SelectedIndex = 1;
            appViewModel.OnModelChange(appViewModel, null);
            MySchedular.Com.AppContext.Instance.appViewModel.AddNewTab(appViewModel, appView, true, true, true);
        }

        /// <summary>
        /// Expects SelectedItem to be set. It fetches the full invoice with a ReaderEvent and shows
        /// the refund view model as a centered modal dialog; the invoice list is not reloaded
        /// afterwards.
        /// </summary>
        public void DoRefund()
        {
            WaitCursor.Show();
            if (!this.CheckAccount())
                return;

            var eventDispatcher = new EventDispatcher();
            var event1 = new ReaderEvent(ReaderEvent.FindInvoiceComplex);
            event1.InvoiceId = this.SelectedItem.Data.Id;
            var evetResult1 = (ReaderEventResult)eventDispatcher.Dispatch(event1, null);
            if (HasErrorWithMsg(evetResult1))
                return;

            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            var viewModel = new InvoiceRefundViewModel();
            viewModel.Invoice = evetResult1.Invoice;
            MySchedular.Com.AppContext.Instance.windowManager.ShowDialog(viewModel, null, settings);
        }

        /// <summary>
        /// Builds the address from the connection's server URL plus "/invoice/pdf/" and the invoice
        /// id; any non-null string returned by AppUtil.OpenUrl is shown in an info popup.
        /// </summary>
        public void OpenPdf()
        {
            WaitCursor.Show();
            if (this.SelectedItem == null)
                return;

            var url = AppUtil.OpenUrl(MySchedular.Com.AppContext.Instance.connProxy.ServerUrl + "/invoice/pdf/" + this.SelectedItem.Data.Id);
            if (url != null)
            {
                PopUpUtil.Info(url);
            }
        }

        public void DoClearSearch()
        {
            // Going through the SearchStr setter also clears the filter held in the page model
            // before the reload.
            this.SearchStr = null;
            this.DoSearch();
        }

        /// <summary>
        /// Each paging command sets Current to a neighbour page computed by the page model (five
        /// back, one back, five forward, one forward), and DoRefresh then sends that page number
        /// with the search.
        /// </summary>
        public void goPreFivePage()
        {
            this.PageModel.Current = this.PageModel.PreFive;
            this.DoRefresh();
        }

        public void goPrePage()
        {
            this.PageModel.Current = this.PageModel.PreOne;
            this.DoRefresh();
        }

        public void goNextFivePage()
        {
            this.PageModel.Current = this.PageModel.NextFive;
            this.DoRefresh();
        }

        public void goNextPage()
        {
            this.PageModel.Current = this.PageModel.NextOne;
            this.DoRefresh();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Enter starts a search only while the search box has focus; Enter anywhere else in
            // the view is ignored.
            if (e.Key == Key.Return && this.ThisView.SearchStr.IsFocused)
            {
                this.DoSearch();
            }
        }

        /// <summary>
        /// Left empty; list updates happen through the property setters.
        /// </summary>
        protected override void RefreshView()
        {
            ;
        }
    }
}
