/*
 * Lists sale records page by page, optionally scoped to one client through Cust, fetching each
 * page with a SaleEvent.SearchPagesItems dispatch. DoRefresh assigns the returned PageData to
 * PageModel, and that setter rebuilds Items and selects the first row. The selection drives
 * ItemSelected and ItemHasInvoice. It also feeds OpenInvoice, which builds a sale-and-payment tab
 * around the record's existing invoice or a new one made from the record, and OpenInvoicePdf,
 * which opens the invoice PDF from the server. Page-size changes, paging, Enter in the search box
 * and clearing the filter all funnel into DoRefresh, which is serialized by _lock.
 */
namespace MySchedular.ViewModels
{
    using AppResource;
    using Caliburn.Micro;
    using MySchedular.Com;
    using MySchedular.Other;
    using MySchedular.Util;
    using MySchedular.Views;
    using RemoteAppEvent.Event;
    using RemoteAppEvent.Result;
    using RemoteDto;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using Common.Util;
    using AppContext = MySchedular.Com.AppContext;

    [Export(typeof(ManageSaleTabViewModel))]
    public class ManageSaleTabViewModel : ManagedViewModel<ManageSaleTabView>
    {
        /// <summary>
        /// Serializes DoRefresh; if the lock is not acquired within _lockTimeout, 20 seconds, the
        /// refresh is skipped without a message.
        /// </summary>
        object _lock = new object();
        TimeSpan _lockTimeout = TimeSpan.FromMilliseconds(20000);
        PagedItemListModel<SaleRecordItem> _pageModel;
        List<ComboBoxListItem> _pageSizes;
        ComboBoxListItem _selectedPageSize;
        BindableCollection<SaleRecordListItemModel> _items;
        SaleRecordListItemModel _selectedItem;
        string _searchStr;
        /// <summary>
        /// With a customer set, the title becomes e.g. the sale-record label + " &gt;&gt; " +
        /// Cust.NameAndNo. Cust raises no change notification, so the title reflects Cust whenever
        /// it is read.
        /// </summary>
        public override string DisplayName
        {
            get {
                string result = SchedulerResource.C_SaleRecord;
                if(Cust != null) { result += " >> " + Cust.NameAndNo; }
                return result;
            }
        }
        /// <summary>
        /// Every assignment, including each DoRefresh result, rebuilds Items from the page's rows
        /// and selects the first one. The previous selection is not restored, and a null model
        /// yields an empty list.
        /// </summary>
        public PagedItemListModel<SaleRecordItem> PageModel
        {
            get
            {
                return _pageModel;
            }
            set
            {
                _pageModel = value;
                NotifyOfPropertyChange(() => PageModel);
                NotifyOfPropertyChange(() => CurrentPage);
                NotifyOfPropertyChange(() => PageInfo);
                var finalResult = new BindableCollection<SaleRecordListItemModel>();
                if (_pageModel != null && _pageModel.Items != null)
                {
                    foreach (var saleRecord in _pageModel.Items)
                    {
                        finalResult.Add(new SaleRecordListItemModel() { Data = saleRecord});
                    }
                }
                Items = finalResult;
                // With no rows SelectedItem is left as is; DoRefresh already set it to null before
                // fetching, so an empty page ends with no selection.
                if (_items.Count > 0)
                {
                    SelectedItem = _items[0];
                }
            }
        }
        /// <summary>
        /// Formats as Current/TotalPage, e.g. "3/10", or "0" before any page model exists.
        /// </summary>
        public string CurrentPage
        {
            get
            {
                if (_pageModel == null)
                {
                    return "0";
                }
                return _pageModel.Current.ToString() + "/" + _pageModel.TotalPage.ToString();
            }
        }
        public List<ComboBoxListItem> PageSizes
        {
            get
            {
                return _pageSizes;
            }
            set
            {
                _pageSizes = value;
                NotifyOfPropertyChange(() => PageSizes);
            }
        }
        /// <summary>
        /// Every change reruns the search immediately with the new size.
        /// </summary>
        public ComboBoxListItem SelectedPageSize
        {
            get
            {
                return _selectedPageSize;
            }
            set
            {
                _selectedPageSize = value;
                NotifyOfPropertyChange(() => SelectedPageSize);
                DoSearch();
            }
        }
        /// <summary>
        /// Offers sizes 30 and 50 and selects 30 through the setter, which triggers one search; it
        /// fetches only if PageModel is already set.
        /// </summary>
        public void PrepareDate()
        {
            var pSizes = new List<ComboBoxListItem>();
            pSizes.Add(new ComboBoxListItem() { Display = "30", Data = 30 });
            pSizes.Add(new ComboBoxListItem() { Display = "50", Data = 50 });
            PageSizes = pSizes;
            this.SelectedPageSize = pSizes[0];
        }
        public bool ItemSelected
        {
            get
            {
                return this._selectedItem != null;
            }
        }
        /// <summary>
        /// True only when a row is selected and its InvoiceId is non-empty; refreshed from the
        /// SelectedItem setter.
        /// </summary>
        public bool ItemHasInvoice
        {
            get
            {
                return ItemSelected && !String.IsNullOrEmpty(SelectedItem.Data.InvoiceId);
            }
        }
        public BindableCollection<SaleRecordListItemModel> Items
        {
            get
            {
                return this._items;
            }
            set
            {
                this._items = value;
                this.NotifyOfPropertyChange(() => Items);
            }
        }
        public SaleRecordListItemModel SelectedItem
        {
            get
            {
                return this._selectedItem;
            }

            set
            {
                this._selectedItem = value;
                this.NotifyOfPropertyChange(() => SelectedItem);
                this.NotifyOfPropertyChange(() => ItemSelected);
                this.NotifyOfPropertyChange(() => ItemHasInvoice);
            }
        }
        public void DoSearch()
        {
            DoRefresh();
        }
        public string SearchStr
        {
            get
            {
                return this._searchStr;
            }
            set
            {
                this._searchStr = value;
                this.NotifyOfPropertyChange(() => SearchStr);
                // Requires PageModel to be non-null. The filter reaches the server because
                // DoRefresh sends the whole PageModel as Page.
                PageModel.FilterStr = _searchStr;
            }
        }
        /// <summary>
        /// Gives "/" plus the page label, with ", ", the total label and ItemsCount appended when a
        /// page model exists.
        /// </summary>
        public string PageInfo
        {
            get
            {
                String info = "/" + SchedulerResource.C_Page;
                if (PageModel != null)
                {
                    info += ", " + SchedulerResource.C_Total + " " + 
                        PageModel.ItemsCount.ToString();
                }
                return info;
            }
        }
        /// <summary>
        /// Set by the caller to scope the list; when null, the search is dispatched with no CustId.
        /// </summary>
        public ClientDto Cust { get; set; }
        /// <summary>
        /// Checks the account before PageModel, clears the selection so ItemSelected and
        /// ItemHasInvoice turn false, and fetches under _lock. NotBilled is always false here. On
        /// failure it shows the error and leaves the rows unchanged but unselected.
        /// </summary>
        public void DoRefresh()
        {
            WaitCursor.Show();
            if (!CheckAccount()) { return; }
            if (PageModel == null) { return; }
            bool lockTaken = false;
            try
            {
                Monitor.TryEnter(_lock, _lockTimeout, ref lockTaken);
                if (lockTaken)
                {
                    SelectedItem = null;
                    PageModel.PageSize = (int)SelectedPageSize.Data;
                    SaleEventResult result = (SaleEventResult)new EventDispatcher().
                        Dispatch(new SaleEvent(SaleEvent.SearchPagesItems)
                        {
                            CustId = Cust == null ? null : Cust.Id,
                            Page = PageModel,
                            NotBilled = false
                        });
                    if (!result.Success)
                    {
                        PopUpUtil.Error(result.Msg);
                        return;
                    }
                    // Replacing the model, not copying into it, is what triggers the setter's row
                    // rebuild and first-row selection.
                    PageModel = result.PageData;
                }
            }
            finally
            {
                if (lockTaken) { Monitor.Exit(_lock); }
            }
        }

        /// <summary>
        /// Builds an AppDoSaleTabViewModel holding a null entry, a sale tab and a payment tab, sets
        /// SelectedIndex to 1 and opens it as a new tab. The sale tab gets the record's existing
        /// invoice, or a new invoice with one line made from the sale record.
        /// </summary>
        public void OpenInvoice()
        {
            WaitCursor.Show();
            if (SelectedItem == null) { return; }
            if (!CheckAccount()) { return; }
            //1 Create a AppDoSaleTabViewModel
            AppDoSaleTabViewModel appModel = new AppDoSaleTabViewModel();
            appModel.PrepareData();
            AppDoSaleTabView appView = new AppDoSaleTabView();
            //2 Create a doSaleTabModel
            appModel.AddTabModel(null);
            DoSaleTabViewModel doSaleTabModel = new DoSaleTabViewModel();
            doSaleTabModel.LoadData();
            doSaleTabModel.CanGoPrevious = false;
            //3 Create a doPaymentTabModel
            //find existing invoice
            InvoiceEventResult resultFind = (InvoiceEventResult)new EventDispatcher().
                Dispatch(new InvoiceEvent(InvoiceEvent.Find)
                {
                    InvoiceId = SelectedItem.Data.InvoiceId
                });
            // A failed lookup is fatal only when the record has an InvoiceId; an uninvoiced record
            // falls through to building a new invoice.
            if (!resultFind.Success && !String.IsNullOrEmpty(SelectedItem.Data.InvoiceId))
            {
                PopUpUtil.Error(resultFind.Msg);
                return;
            }
            ComplexInvoice complexInvoice = resultFind.Invoice;
            // The found invoice is used only when both the wrapper and its Invoice are non-null.
            if (complexInvoice != null && complexInvoice.Invoice != null)
            {
                doSaleTabModel.ComplexInvoice = complexInvoice;
            }
            else
            {
                //1 Prepare complex invoice
                ComplexInvoice complexInvoiceNew = new ComplexInvoice();
                //2.1 Add selected entities into doSaleModel            
                complexInvoiceNew.Lines = new List<InvoiceLineModel>();
                // Reloads the sale record by Id; a failure or a null record shows a popup and
                // opens nothing.
                SaleEventResult resultSale = (SaleEventResult)new EventDispatcher().
                    Dispatch(new SaleEvent(SaleEvent.FindById)
                    {
                        SaleRecordId = SelectedItem.Data.Id
                    });
                if (!resultSale.Success)
                {
                    PopUpUtil.Error(resultSale.Msg);
                    return;
                }
                if (resultSale.SaleRecord == null)
                {
                    PopUpUtil.NotFound();
                    return;
                }
                // The single line is built from the reloaded record and marked Removable.
                complexInvoiceNew.Lines.Add(new InvoiceLineModel() { Removable = true }.FromSaleRecord(resultSale.SaleRecord));
                CustEventResult resultCust = (CustEventResult)new EventDispatcher().
                    Dispatch(new CustEvent(CustEvent.FindById) {
                        CustId = resultSale.SaleRecord.ClientId
                    });
                ClientDto cust = resultCust.Client;
                // The record's client is used as both ship-to and bill-to.
                complexInvoiceNew.ShipTo = cust;
                complexInvoiceNew.BillTo = cust;
                doSaleTabModel.ComplexInvoice = complexInvoiceNew;
            }
            appModel.AddTabModel(doSaleTabModel);
            DoPaymentTabViewModel doPaymentTabModel = new DoPaymentTabViewModel();
            doPaymentTabModel.LoadData(); 
            appModel.AddTabModel(doPaymentTabModel);
            appModel.SelectedIndex = 1;
            appModel.OnModelChange(appModel, null);
            //4 Dislay them in app view        
            AppContext.Instance.appViewModel.AddNewTab(appModel, appView, true, true, true);

        }
        /// <summary>
        /// Needs a selected record with an InvoiceId, otherwise it shows the invoice-not-found
        /// error. InvoiceId 42 opens ServerUrl + "/invoice/pdf/42". A non-null message from OpenUrl
        /// is shown as info.
        /// </summary>
        public void OpenInvoicePdf()
        {
            WaitCursor.Show();
            if (!CheckAccount()) { return; }
            if (SelectedItem == null || String.IsNullOrEmpty(SelectedItem.Data.InvoiceId)) { PopUpUtil.Error(SchedulerResource.ErrMsg_Invoice_NotFound); return; }
            string errMsg = AppUtil.OpenUrl(
                AppContext.Instance.connProxy.ServerUrl + "/invoice/pdf/" + SelectedItem.Data.InvoiceId);
            if(errMsg != null) { PopUpUtil.Info(errMsg); }
            
        }
        /// <summary>
        /// Assigning null through SearchStr also clears PageModel.FilterStr, so the refresh is
        /// unfiltered.
        /// </summary>
        public void DoClearSearch()
        {
            this.SearchStr = null;
            DoSearch();
        }
        /// <summary>
        /// Each paging method moves PageModel.Current to a target computed by the page model, five
        /// or one page back or forward. DoRefresh then sends the updated PageModel.
        /// </summary>
        public void goPreFivePage()
        {
            PageModel.Current = PageModel.PreFive;
            DoRefresh();
        }
        public void goPrePage()
        {
            PageModel.Current = PageModel.PreOne;
            DoRefresh();
        }
        public void goNextFivePage()
        {
            PageModel.Current = PageModel.NextFive;
            DoRefresh();
        }
        public void goNextPage()
        {
            PageModel.Current = PageModel.NextOne;
            DoRefresh();
        }
        /// <summary>
        /// Intentionally empty; refreshing is done by DoRefresh.
        /// </summary>
        protected override void RefreshView()
        {
        }
        /// <summary>
        /// Enter searches only while the view's SearchStr box has focus, so Enter in other controls
        /// does nothing here.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter) && ThisView.SearchStr.IsFocused)
            {
                DoSearch();
            }
        }
    }
}
