/*
 * Backs a paged appointment list tab. DoRefresh asks the event dispatcher for one page of
 * appointments for the current customer and search text, then stores the items and total in
 * PageModel. _refreshPage then wraps each item, together with the loaded app config, into list
 * rows and restores or defaults the selection. Paging commands move PageModel.Current and reload,
 * while edit and invoice commands act on the selected row. PrepareData must run before DoRefresh,
 * because the page size is read from SelectedPageSize.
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
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManageApptTabViewModel))]
    public class ManageApptTabViewModel : ManagedViewModel<ManageApptTabView>
    {
        /// <summary>
        /// Guards DoRefresh so only one search-and-load runs at a time.
        /// </summary>
        private object _lock = new object();

        /// <summary>
        /// How long DoRefresh waits for _lock; if the wait times out, that refresh is skipped with
        /// no message.
        /// </summary>
        private TimeSpan _lockTimeout = TimeSpan.FromMilliseconds(20000);

        private PagedItemListModel<ApptItem> _pageModel;
        private List<ComboBoxListItem> _pageSizes;
        private ComboBoxListItem _selectedPageSize;

        private BindableCollection<ApptListItemModel> _items;
        private ApptListItemModel _selectedItem;

        private string _searchStr;

        /// <summary>
        /// Tab title, e.g. the appointment caption followed by " &gt;&gt; " and the customer's
        /// name-and-number when a customer is set.
        /// </summary>
        public override string DisplayName {
            get {
                string displayPath = AppResource.SchedulerResource.C_Appointment;
                if (Cust != null) {
                    displayPath += " >> " + Cust.NameAndNo;
                }
                return displayPath;
            }
        }

        public PagedItemListModel<ApptItem> PageModel {
            get => _pageModel;
            // Assigning a new model immediately rebuilds Items from it, without forcing reload.
            set { 
                _pageModel = value;
                NotifyOfPropertyChange(() => PageModel);
                _refreshPage();
            }
        }

        public string CurrentPage {
            // Shows "current/total", e.g. "3/7", or "0/0" before any page model exists.
            get => _pageModel == null ? "0/0" : $"{_pageModel.Current}/{_pageModel.TotalPage}";
        }

        public string PageInfo {
            get {
                // Text shown after the page number, e.g. "/Page, Total 125" once a model exists.
                string info = $"/{AppResource.SchedulerResource.C_Page}";
                if (PageModel != null)
                    info += $", {AppResource.SchedulerResource.C_Total} {PageModel.ItemsCount}";
                return info;
            }
        }

        public List<ComboBoxListItem> PageSizes {
            get => _pageSizes;
            set {
                _pageSizes = value;
                NotifyOfPropertyChange(() => PageSizes);
            }
        }

        public ComboBoxListItem SelectedPageSize {
            get => _selectedPageSize;
            set {
                _selectedPageSize = value;
                NotifyOfPropertyChange(() => SelectedPageSize);
            }
        }

        /// <summary>
        /// Offers page sizes 30 and 50 and selects 30; DoRefresh casts SelectedPageSize.Data to
        /// int, so this must run first.
        /// </summary>
        public void PrepareData() {
            List<ComboBoxListItem> pages = new List<ComboBoxListItem>();
            pages.Add(new ComboBoxListItem
            {
                Display = "30",
                Data = 30
            });
            pages.Add(new ComboBoxListItem
            {
                Display = "50",
                Data = 50
            });
            PageSizes = pages;
            SelectedPageSize = pages[0];
        }

        public bool ItemSelected => _selectedItem != null;

        public BindableCollection<ApptListItemModel> Items {
            get => _items;
            set {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        public ApptListItemModel SelectedItem {
            get => _selectedItem;
            set {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                // ItemSelected is computed from SelectedItem, so it is re-announced here for its
                // bindings.
                NotifyOfPropertyChange(() => ItemSelected);
            }
        }
      
        public ClientDto Cust { get; set; }

        public void DoSearch() {
            DoRefresh();
        }

        public string SearchStr {
            get => _searchStr;
            set {
                _searchStr = value;
                NotifyOfPropertyChange(() => SearchStr);
                // Also copies the search text to the page model's filter, so PageModel must
                // already exist when this is set.
                PageModel.FilterStr = _searchStr;
            }
        }

        public void DoRefresh() {
            WaitCursor.Show();
            // Stops before taking the lock when the account check fails.
            if (!CheckAccount()) return;
            if (PageModel == null)
                PageModel = new PagedItemListModel<ApptItem>();
            bool lockTaken = false;
            try
            {
                // Waits up to _lockTimeout; if another refresh holds the lock longer, lockTaken
                // stays false and this call does nothing.
                Monitor.TryEnter(_lock, _lockTimeout, ref lockTaken);
                if (lockTaken)
                {
                    // Clearing the selection here means _refreshPage has nothing to restore and
                    // selects the first row of the new page instead.
                    SelectedItem = null;
                    // The page size is written to PageModel before the request, so the request and
                    // the model use the same size.
                    PageModel.PageSize = (int)SelectedPageSize.Data;
                    RemoteAppEvent.Result.ApptEventResult Res = (ApptEventResult)new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.SearchPagesItems)
                    {
                        CustId = Cust?.Id,
                        SearchStr = SearchStr, PageNum = PageModel.Current,
                        PageSize = PageModel.PageSize
                    });

                    // On failure the previous rows stay displayed and only the error message is
                    // shown.
                    if (!Res.Success)
                    {
                        PopUpUtil.Error(Res.Msg);
                        return;
                    }
                    PageModel.Items = Res.Items;
                    PageModel.ItemsCount = Res.Total;
                    // The true flag reaches every new row as ForceLoad.
                    _refreshPage(true);
                }
            }
            finally {
                // Exit only when TryEnter actually acquired the lock; exiting an unheld monitor
                // throws SynchronizationLockException.
                if (lockTaken) {
                    Monitor.Exit(_lock);
                }
            }
        }

        /// <summary>
        /// Rebuilds Items from _pageModel.Items, restores the previous selection by Id or else
        /// picks the first row, then announces the page text and logs the elapsed milliseconds.
        /// </summary>
        private void _refreshPage(bool forceReload = false) {
            WaitCursor.Show();

            DateTime beginTime = DateTime.Now;

            // The config is loaded once per rebuild and shared by every row.
            AppCfgEventResult cfgRes = (AppCfgEventResult)new EventDispatcher().Dispatch(new AppCfgEvent(AppCfgEvent.Load));

            BindableCollection<ApptListItemModel> newItems = new BindableCollection<ApptListItemModel>();
            if (_pageModel != null && _pageModel.Items != null)
                foreach (ApptItem bItem in _pageModel.Items)
                    newItems.Add(new ApptListItemModel
                    {
                        Cfg = cfgRes.Cfg,
                        ForceLoad = forceReload,
                        Item = bItem,
                    });
            Items = newItems;
            // The selection is matched by Item.Id because every row object is newly created.
            ApptListItemModel selItem = SelectedItem;
            SelectedItem = null;
            if (selItem != null && Items != null)
                foreach (ApptListItemModel check in Items) {
                    if (check.Item != null && check.Item.Id == selItem.Item.Id) {
                        SelectedItem = check;
                        break;
                    }
                        
                }
            // If nothing matched, e.g. the selected appointment is no longer on this page, fall
            // back to the first row; an empty page leaves the selection null.
            if (SelectedItem == null && _items.Count > 0)
                SelectedItem = _items[0];

            DateTime finishTime = DateTime.Now;
            NotifyOfPropertyChange(() => CurrentPage);
            NotifyOfPropertyChange(() => PageInfo);

            AppUtil.Log(LogLevel.DEBUG, $"_refreshPage takes: {(finishTime - beginTime).TotalMilliseconds}", "refreshItem");
        }


        /// <summary>
        /// Fetches the full appointment by the selected row's Id and opens it in the editor.
        /// </summary>
        public void DoEdit() {
            WaitCursor.Show();

            if (SelectedItem == null)
                return;
            if (!CheckAccount())
                return;

            ApptEventResult Res = (ApptEventResult)new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.FindDto)
            {
                Id = SelectedItem.Data.Id
            });
            if (HasErrorWithMsg(Res))
                return;

            AppContext.Instance.appViewModel.OpenApptEditor(Res.Dto, false, 0);
        }

        public void OpenInvoice() {
            WaitCursor.Show();
            if (!CheckAccount())
                return;

            if (SelectedItem == null)
                return;
            
            InvoiceEventResult Res = (InvoiceEventResult)new EventDispatcher().Dispatch(new InvoiceEvent(InvoiceEvent.FindByAppt)
            {
                ApptId =  SelectedItem.Data.Id
            });
            if (HasErrorWithMsg(Res))
                return;

            // The result may hold no invoice at all, or a wrapper with no inner invoice; both
            // cases warn.
            if (Res.Invoice == null || Res.Invoice.Invoice == null) {
                PopUpUtil.Warning(AppResource.SchedulerResource.Msg_Invoice_Not_Found);
                return;
            }

            // Opens the server's PDF route for this invoice id; OpenUrl returns error text, or
            // null when there is none.
            string error = AppUtil.OpenUrl($"{AppContext.Instance.connProxy.ServerUrl}/invoice/pdf/{Res.Invoice.Invoice.Id}");
            if (error != null)
                PopUpUtil.Info(error);
        }

        public void DoClearSearch() {
            SearchStr = null;
            DoSearch();
        }

        /// <summary>
        /// Each paging command sets Current to a value computed by the page model, then reloads
        /// that page from the server.
        /// </summary>
        public void goPreFivePage() {
            PageModel.Current = PageModel.PreFive;
            DoRefresh();
        }

        public void goPrePage() {
            PageModel.Current = PageModel.PreOne;
            DoRefresh();
        }

        public void goNextFivePage() {
            PageModel.Current = PageModel.NextFive;
            DoRefresh();
        }

        public void goNextPage() {
            PageModel.Current = PageModel.NextOne;
            DoRefresh();
        }

        protected override void RefreshView() { }

        public void PreviewKeyUp(KeyEventArgs e) {
            // Enter starts a search only when the view's search box has focus.
            if (e.Key.Equals(Key.Enter) && ThisView.SearchStr.IsFocused)
                DoSearch();
        }
    }
}
