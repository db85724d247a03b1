/*
 * Backs a tab that lists shift plans a page at a time, with sorting, text search, and create,
 * edit, delete and open actions. DoRefresh sends a paged search event and stores the returned
 * items in PageModel. _refreshPage then sorts those items, wraps the current page in list-item
 * models and restores or picks a selection. PrepareDate must run before the first refresh, because
 * both methods read the two combo selections it sets. Dialog actions update PageModel and Items in
 * place, without querying the server again.
 */
using AppResource;
using Caliburn.Micro;
using Common.Util;
using Microsoft.CSharp.RuntimeBinder;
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
using System.Dynamic;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;

namespace MySchedular.ViewModels {
    // View model
    [Export(typeof(ManageShiftPlanTabViewModel))]
    public class ManageShiftPlanTabViewModel :  ManagedViewModel<ManageShiftPlanTabView> {
        /// <summary>
        /// Instance-level monitor that keeps DoRefresh calls from overlapping; other methods never
        /// take it.
        /// </summary>
        private object _lock = new object();
        /// <summary>
        /// How long DoRefresh waits for _lock (20 seconds). If the lock is still held after that,
        /// the refresh is silently skipped.
        /// </summary>
        private TimeSpan _lockTimeout = TimeSpan.FromMilliseconds(20000);
        public override string DisplayName {
            get { return AppResource.SchedulerResource.Msg_Work_Hour_Work_Shift; }
        }
        
        #region  lookup
        // ComboBox: PageSize
        List<ComboBoxListItem> _pageSizes;
        ComboBoxListItem _selectedPageSize;
        // ComboBox: SearchItem
        List<ComboBoxListItem> _itemSelects;
        ComboBoxListItem _selectedItemSelect;
        #endregion

        #region paging
        PagedItemListModel<ShiftPlanItem> _pageModel;
        /// <summary>
        /// Assigning a new model re-renders at once. _refreshPage copes with a model whose
        /// TotalItems or Items are still null.
        /// </summary>
        public PagedItemListModel<ShiftPlanItem> PageModel {
            get { return _pageModel; }
            set {
                _pageModel = value;
                NotifyOfPropertyChange(() => PageModel);
                _refreshPage();
            }
        }

        /// <summary>
        /// Rebuilds Items from PageModel.Items, which are taken after any sort. A new wrapper list
        /// is built on each call, so the bindings see a fresh collection. forceReload is copied
        /// into each wrapper's ForceLoad flag; only DoRefresh passes true.
        /// </summary>
        private void _refreshPage(bool forceReload = false) {
            WaitCursor.Show();
            DateTime tmStart = DateTime.Now;
            NotifyOfPropertyChange(() => CurrentPage);
            NotifyOfPropertyChange(() => PageInfo);
            // SelectedItemSelect is dereferenced only when TotalItems is non-null. Sorting needs
            // PrepareDate to have run first. For example, "Name" orders titles ascending and
            // "StartTime" puts the latest start first. Any other Id leaves the order unchanged.
            if(_pageModel != null && _pageModel.TotalItems != null && SelectedItemSelect.Id == "Name") {
                // by name
                PageModel.TotalItems = PageModel.TotalItems.OrderBy(x => x.Title).ToList();
            }
            if(_pageModel != null && _pageModel.TotalItems != null && SelectedItemSelect.Id == "StartTime") {
                // by StartTime
                PageModel.TotalItems = PageModel.TotalItems.OrderByDescending(x => x.StartTime).ToList();
            }
            var newItemList = new BindableCollection<ShiftPlanListItemModel>();
            if(_pageModel != null && _pageModel.Items != null) {
                foreach(var item in _pageModel.Items) {
                    newItemList.Add(new ShiftPlanListItemModel() { ForceLoad = forceReload, Item = item });
                }
            }
            Items = newItemList;
            // 嘗試追回仍存在於 Filter 列表的 SelctedItem
            var oldSelected = SelectedItem;
            SelectedItem = null;
            if(oldSelected != null && Items != null) {
                foreach(var newItem in Items) {
                    if(newItem.Item != null && newItem.Item.Id == oldSelected.Item.Id) {
                        SelectedItem = newItem;
                        break; // no continue search
                    }
                }
            }
            // 一定要有 SelectedItem
            if(SelectedItem == null && _items.Count > 0) {
                SelectedItem = _items[0];
            }
            // The elapsed time is logged in milliseconds under the "refreshItem" tag, at debug
            // level.
            DateTime tmEnd = DateTime.Now;
            AppUtil.Log(LogLevel.DEBUG, "_refreshPage takes: " + (tmEnd - tmStart).TotalMilliseconds, "refreshItem");
        }
        /// <summary>
        /// Gives "0" when no model exists, or otherwise "current/total", e.g. "3/7".
        /// </summary>
        public string CurrentPage {
            get {
                if(_pageModel == null)
                    return "0";
                else
                    return _pageModel.Current.ToString() + "/" + _pageModel.TotalPage.ToString();
            }
        }

        public List<ComboBoxListItem> PageSizes {
            get { return _pageSizes; }
            set {
                _pageSizes = value;
                NotifyOfPropertyChange(() => PageSizes);
            }
        }
        /// <summary>
        /// Changing the size only re-renders. The new value reaches PageModel.PageSize on the next
        /// DoRefresh.
        /// </summary>
        public ComboBoxListItem SelectedPageSize {
            get { return _selectedPageSize; }
            set {
                _selectedPageSize = value;
                NotifyOfPropertyChange(() => SelectedPageSize);
                _refreshPage();
            }
        }
        public List<ComboBoxListItem> ItemSelects {
            get { return _itemSelects; }
            set {
                _itemSelects = value;
                NotifyOfPropertyChange(() => ItemSelects);
            }
        }
        /// <summary>
        /// Changing the sort key re-sorts TotalItems in place through _refreshPage.
        /// </summary>
        public ComboBoxListItem SelectedItemSelect {
            get { return _selectedItemSelect; }
            set {
                _selectedItemSelect = value;
                NotifyOfPropertyChange(() => SelectedItemSelect);
                _refreshPage();
            }
        }
        /// <summary>
        /// Sets the backing fields directly so that no refresh runs while the model may still be
        /// empty. The defaults are the first entries: sort by name and a page size of 30.
        /// </summary>
        public void PrepareDate() {
            // conditions
            var itemSelects = new List<ComboBoxListItem>();
            itemSelects.Add(new ComboBoxListItem() { Display = SchedulerResource.C_Name, Id = "Name" });
            itemSelects.Add(new ComboBoxListItem() { Display = SchedulerResource.C_StartTime, Id = "StartTime" });
            ItemSelects = itemSelects;
            this._selectedItemSelect = itemSelects[0];
            var pageSizes = new List<ComboBoxListItem>();
            pageSizes.Add(new ComboBoxListItem() { Display = "30", Data = 30 });
            pageSizes.Add(new ComboBoxListItem() { Display = "50", Data = 50 });
            PageSizes = pageSizes;
            this._selectedPageSize = pageSizes[0];
        }
        #endregion

        #region UI property
        public bool ItemSelected {
            get {
                return _selectedItem != null;
            }
        }
        BindableCollection<ShiftPlanListItemModel> _items;
        public BindableCollection<ShiftPlanListItemModel> Items {
            get { return _items; }
            set {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }
        ShiftPlanListItemModel _selectedItem = null;
        public ShiftPlanListItemModel SelectedItem {
            get { return _selectedItem; }
            set {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                NotifyOfPropertyChange(() => ItemSelected);
            }
        }
        public void DoSearch() {
            DoRefresh();
        }
        String _searchStr = null;
        /// <summary>
        /// PageModel is dereferenced directly, so it must already exist (DoRefresh creates it)
        /// before the search text is set.
        /// </summary>
        public String SearchStr {
            get { return _searchStr; }
            set {
                _searchStr = value;
                NotifyOfPropertyChange(() => SearchStr);
                PageModel.FilterStr = _searchStr;
            }
        }
        /// <summary>
        /// Starts with "/" and the page label. The total count is appended only when a model
        /// exists.
        /// </summary>
        public String PageInfo {
            get {
                var pageInfo = "/" + SchedulerResource.C_Page;
                if (PageModel != null) {
                    pageInfo += ", " + SchedulerResource.C_Total + " " + PageModel.TotalCount;
                }

                return pageInfo;
            }
        }
        /// <summary>
        /// Reloads from the server, using the search text and the selected page size. A failed
        /// account check ends the call before anything is created or locked.
        /// </summary>
        public void DoRefresh() {
            WaitCursor.Show();
            if(!CheckAccount())
                return;
            if(PageModel == null) {
                PageModel = new PagedItemListModel<ShiftPlanItem>();
            }
            bool lockTaken = false;
            try {
                // TryEnter instead of a blocking lock. If another refresh holds _lock past the
                // timeout, this call does nothing.
                Monitor.TryEnter(_lock, _lockTimeout, ref lockTaken);
                if(lockTaken == true) {
                    // SelectedPageSize.Data holds an int, set in PrepareDate. A null selection
                    // here would throw.
                    PageModel.PageSize = (int)SelectedPageSize.Data;
                    // Current is treated as 1-based and sent as a 0-based page number. For
                    // example, page 1 becomes PageNum 0.
                    var result = (ShiftPlanEventResult)new EventDispatcher().Dispatch(
                        new ShiftPlanEvent(ShiftPlanEvent.SearchPagesItems) {
                            SearchStr = SearchStr,
                            PageNum = PageModel.Current - 1,
                            PageSize = PageModel.PageSize
                        });
                    // On failure the existing items stay as they were, and the finally block still
                    // releases the lock.
                    if(!result.Success) {
                        PopUpUtil.Error(result.Msg);
                        return;
                    }
                    PageModel.TotalItems = result.Items;
                    // forceReload is true, so each row is marked to load afresh after the server
                    // query.
                    _refreshPage(true);
                }
            } finally {
                if(lockTaken == true) {
                    Monitor.Exit(_lock);
                }
            }
        }
        /// <summary>
        /// Opens a modal editor on an empty DTO. A saved item is appended to both PageModel and
        /// Items and selected, without re-sorting.
        /// </summary>
        public void DoCreate() {
            WaitCursor.Show();
            if(!CheckAccount())
                return;
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var viewModel = new ShiftPlanEditViewModel() { Item = new ShiftPlanDto(), IsCreating = true };
            AppContext.Instance.windowManager.ShowDialog(viewModel, null, settings);
            if(viewModel.Saved == true) {
                var newItem = new ShiftPlanListItemModel() {
                    ForceLoad = true,
                    Item = viewModel.SavedItem
                };
                PageModel.AddItem(viewModel.SavedItem);
                this.Items.Add(newItem);
                SelectedItem = newItem;
            }
        }
        /// <summary>
        /// The plan is fetched again by Id before editing, so the dialog works on server data
        /// rather than the list row.
        /// </summary>
        public void DoEdit() {
            WaitCursor.Show();
            if(!CheckAccount())
                return;
            if(SelectedItem == null || SelectedItem.Data == null)
                return;
            var result = (ShiftPlanEventResult)new EventDispatcher().Dispatch(
                        new ShiftPlanEvent(ShiftPlanEvent.FindById) { ItemId = _selectedItem.Data.Id });
            if(result.Dto == null) {
                PopUpUtil.NotFound();
                return;
            }
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var viewModel = new ShiftPlanEditViewModel() { Item = result.Dto, IsCreating = false };
            AppContext.Instance.windowManager.ShowDialog(viewModel, null, settings);
            // Only the selected wrapper is updated, and ForceLoad is set so the row reloads its
            // content.
            if(viewModel.Saved == true) {
                this.SelectedItem.ForceLoad = true;
                this.SelectedItem.Item = viewModel.SavedItem;
            }
        }
        /// <summary>
        /// Needs a selected item with a non-empty Id. The confirmation shows the total and
        /// published counts returned by the complex lookup.
        /// </summary>
        public void DoDelete() {
            WaitCursor.Show();
            if(!CheckAccount())
                return;
            if(SelectedItem == null || SelectedItem.Data == null || String.IsNullOrEmpty(_selectedItem.Data.Id))
                return;
            var complexResult = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.FindComplexById) { ItemId = SelectedItem.Data.Id });
            if(!complexResult.Success) {
                PopUpUtil.Error(complexResult.Msg);
                return;
            }
            // check complex first
            var confirmMsg = String.Format(SchedulerResource.Msg_Confirm_Shift_Plan_Delete,
                complexResult.Complex.Total,
                complexResult.Complex.Published);
            if(PopUpUtil.YesOrNo(confirmMsg) == false)
                return; // user cancel
            // IncludeApplied is set to true, so the delete request asks to include applied
            // entries.
            var result = (ShiftPlanEventResult)new EventDispatcher().Dispatch(
                new ShiftPlanEvent(ShiftPlanEvent.DeleteById) { ItemId = SelectedItem.Data.Id, IncludeApplied = true });
            if(!result.Success) {
                PopUpUtil.Error(result.Msg);
                return;
            }
            // The item is removed locally. The refresh then falls back to the first row, because
            // the old selection no longer exists.
            PageModel.DeleteItem(this.SelectedItem.Item);
            _refreshPage();
        }
        /// <summary>
        /// Opens the selected plan in a new work-shift tab. That view model is prepared, given the
        /// plan and loaded before the tab is added.
        /// </summary>
        public void OpenShiftPlan() {
            WaitCursor.Show();
            if (!CheckAccount())
                return;
            if (SelectedItem == null || SelectedItem.Data == null)
                return;
            WaitCursor.Show();
            var viewModel = new ManageWorkShiftTabViewModel();
            viewModel.PrepareDate();
            viewModel.ShiftPlan = SelectedItem.Data;
            var view = new ManageWorkShiftTabView(); // so it persist across tabs
            viewModel.DoRefresh();
            AppContext.Instance.appViewModel.AddNewTab(viewModel, view, true, true, true);
        }
        /// <summary>
        /// Skips the account check that the other actions make. If the dialog returns NewItem, it
        /// is added and selected; otherwise the dialog's Item replaces the selected row's item.
        /// </summary>
        public void ShowMagic() {
            if(SelectedItem == null || SelectedItem.Data == null)
                return;
            WaitCursor.Show();
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var viewModel = new ShiftPlanMagicSelectViewModel() { Item = SelectedItem.Item };
            AppContext.Instance.windowManager.ShowDialog(viewModel, null, settings);
            if(viewModel.IsCancelled == false) {
                if(viewModel.NewItem != null) {
                    this.PageModel.AddItem(viewModel.NewItem);
                    var newItem = new ShiftPlanListItemModel() {
                        ForceLoad = true,
                        Item = viewModel.NewItem
                    };
                    this.Items.Add(newItem);
                    SelectedItem = newItem;
                }
                else {
                    this.SelectedItem.ForceLoad = true;
                    this.SelectedItem.Item = viewModel.Item;
                }
            }
        }
        public void DoClearSearch() {
            SearchStr = null;
            DoSearch();
        }
        /// <summary>
        /// The page buttons only change Current and re-render from the stored TotalItems; no server
        /// call is made.
        /// </summary>
        public void goPreFivePage() {
            PageModel.Current = PageModel.PreFive;
            _refreshPage();
        }

        public void goPrePage() {
            PageModel.Current = PageModel.PreOne;
            _refreshPage();
        }

        public void goNextFivePage() {
            PageModel.Current = PageModel.NextFive;
            _refreshPage();
        }

        public void goNextPage() {
            PageModel.Current = PageModel.NextOne;
            _refreshPage();
        }
        /// <summary>
        /// Left empty; the refresh work happens in _refreshPage.
        /// </summary>
        protected override void RefreshView() {
        }
        #endregion
        #region Additional Busienss logic
        /// <summary>
        /// Enter runs a search only while the view's search box has focus.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e) {
            if (e.Key.Equals(Key.Return) && ThisView.SearchStr.IsFocused) {
                DoSearch();
            }
        }
        #endregion
    }
}
