/*
 * Shows resources one page at a time in a tab, with each page fetched through a
 * ColumnEvent.SearchPagesItems dispatch and each row wrapped as a ResourceListItemModel in Items.
 * Changing the page-size or active/all combo, pressing Enter, paging, clearing the search or
 * reordering all end in DoRefresh, which writes the fetched rows and total into the shared
 * PageModel and then rebuilds Items through _refreshPage. The rebuild keeps the previous selection
 * when its Id is still on the page. DoRefresh does nothing until PageModel has been assigned, and
 * the SearchStr setter dereferences PageModel, so a page model must be set before searching or
 * typing a filter. Create, open and move actions work on the selected row and either open a dialog
 * or tab or refetch the page.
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
    using System.Dynamic;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using AppContext = MySchedular.Com.AppContext;

    [Export(typeof(ManageResourceTabViewModel))]
    public class ManageResourceTabViewModel : ManagedViewModel<ManageResourceTabView>
    {
        /// <summary>
        /// Guards DoRefresh so only one fetch-and-rebuild runs at a time on this view model.
        /// </summary>
        object _lock = new object();
        /// <summary>
        /// How long DoRefresh waits for _lock, 20 seconds.
        /// </summary>
        TimeSpan _lockTimeout = TimeSpan.FromMilliseconds(20000);
        /// <summary>
        /// Holds the current page number, page size, totals and fetched rows, read by both the
        /// paging methods and DoRefresh.
        /// </summary>
        PagedItemListModel<ResourceInfoDto> _pageModel;
        List<ComboBoxListItem> _pageSizes;
        ComboBoxListItem _selectedPageSize;
        List<ComboBoxListItem> _itemSelects;
        ComboBoxListItem _selectedItemSelect;
        BindableCollection<ResourceListItemModel> _items;
        ResourceListItemModel _selectedItem;
        string _searchStr;

        public override string DisplayName { get { return SchedulerResource.C_Resource; } }
        public PagedItemListModel<ResourceInfoDto> PageModel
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
                _refreshPage();
            }
        }
        /// <summary>
        /// Replaces Items with a new collection built from PageModel.Items, then re-selects the row
        /// whose Data.Id matches the old selection, else the first row. For example, if Id 7 was
        /// selected and is now the third row, the third row is selected; if Id 7 is gone, row one
        /// is. An empty page leaves nothing selected.
        /// </summary>
        private void _refreshPage()
        {
            var finalResult = new BindableCollection<ResourceListItemModel>();
            if (_pageModel != null && _pageModel.Items != null)
            {
                foreach (var resource in _pageModel.Items)
                {
                    finalResult.Add(new ResourceListItemModel() { ForceLoad = true, Item = resource });
                }
            }
            Items = finalResult;
            // The old selection is captured before clearing, so it can still be matched by Id, and
            // ItemSelected is notified as false in between.
            var selected = SelectedItem;
            SelectedItem = null;
            if (selected != null && Items != null)
            {
                foreach (var i in Items)
                {
                    if (i.Data.Id == selected.Data.Id)
                    {
                        SelectedItem = i;
                        break;
                    }
                }
            }
            if (SelectedItem == null && _items.Count > 0)
            {
                SelectedItem = _items[0];
            }
        }
        /// <summary>
        /// Formats as Current/TotalPage, e.g. "2/5"; with no page model it shows "0".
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
        /// Every change reruns the search at once with the new size.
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
        public List<ComboBoxListItem> ItemSelects
        {
            get
            {
                return _itemSelects;
            }
            set
            {
                _itemSelects = value;
                NotifyOfPropertyChange(() => ItemSelects);
            }
        }
        public ComboBoxListItem SelectedItemSelect
        {
            get
            {
                return _selectedItemSelect;
            }
            set
            {
                _selectedItemSelect = value;
                NotifyOfPropertyChange(() => SelectedItemSelect);
                DoSearch();
            }
        }
        /// <summary>
        /// Fills both combos and picks their first entries through the property setters, so each of
        /// the two assignments triggers a DoSearch.
        /// </summary>
        public void PrepareDate()
        {
            var pSizes = new List<ComboBoxListItem>();
            pSizes.Add(new ComboBoxListItem() { Display = "30", Data = 30 });
            pSizes.Add(new ComboBoxListItem() { Display = "50", Data = 50 });
            PageSizes = pSizes;
            this.SelectedPageSize = pSizes[0];
            var itemSelects = new List<ComboBoxListItem>();
            // The "ACTIVE" value is what DoRefresh compares to decide ActiveOnly.
            itemSelects.Add(new ComboBoxListItem() { Display = SchedulerResource.C_Active, Data = "ACTIVE" });
            itemSelects.Add(new ComboBoxListItem() { Display = SchedulerResource.C_All, Data = "ALL" });
            ItemSelects = itemSelects;
            SelectedItemSelect = itemSelects[0];
        }
        /// <summary>
        /// Raised again by the SelectedItem setter, so bindings to it follow the selection.
        /// </summary>
        public bool ItemSelected
        {
            get
            {
                return this._selectedItem != null;
            }
        }
        public BindableCollection<ResourceListItemModel> Items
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
        public ResourceListItemModel SelectedItem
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
            }
        }
        /// <summary>
        /// Search is only a refresh of the current page with the current settings.
        /// </summary>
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
                // The filter is kept on PageModel, which narrows the page's rows to it at the next
                // search.
                PageModel.FilterStr = _searchStr;
            }
        }
        /// <summary>
        /// Builds "/" plus the page label; with a page model it appends ", ", the total label and
        /// ItemsCount.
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
        /// Shows the wait cursor, then silently returns if there is no PageModel or the account
        /// check fails. Under _lock it fetches the current page, stores the result on PageModel and
        /// rebuilds the rows.
        /// </summary>
        public void DoRefresh()
        {
            WaitCursor.Show();
            if (PageModel == null) { return; }
            if (!CheckAccount()) { return; }
            bool lockTaken = false;
            try
            {
                // If the wait times out, the refresh is skipped with no message.
                Monitor.TryEnter(_lock, _lockTimeout, ref lockTaken);
                if (lockTaken)
                {
                    // Data holds the boxed int 30 or 50 set in PrepareDate, so the unboxing cast
                    // matches.
                    PageModel.PageSize = (int)SelectedPageSize.Data;
                    // PageNum is Current minus one, so Current 3 asks for page number 2.
                    // ActiveOnly is true only when the "ACTIVE" option is selected.
                    ColumnEventResult result = (ColumnEventResult)new EventDispatcher().
                        Dispatch(new ColumnEvent(ColumnEvent.SearchPagesItems)
                        {
                            PageSize = PageModel.PageSize,
                            PageNum = PageModel.Current - 1,
                            ActiveOnly = "ACTIVE".Equals(SelectedItemSelect.Data)
                        });
                    // On failure the error is shown and PageModel and Items are left as they were;
                    // the finally block still releases the lock.
                    if (!result.Success)
                    {
                        PopUpUtil.Error(result.Msg);
                        return;
                    }
                    // The returned rows and total count are written into the existing PageModel
                    // rather than a new one, and _refreshPage then rebuilds Items from it.
                    PageModel.TotalItems = result.Items;
                    PageModel.ItemsCount = result.TotalItem;
                    _refreshPage();
                }
            }
            finally
            {
                // Exits only when TryEnter actually acquired the lock, including after the early
                // return above.
                if (lockTaken) { Monitor.Exit(_lock); }
            }
        }
        /// <summary>
        /// Opens a centred modal editor for a new active resource. If it reports Saved, the edited
        /// resource is appended to the current Items and selected without refetching, so
        /// PageModel's counts are unchanged until the next refresh.
        /// </summary>
        public void DoCreate()
        {
            WaitCursor.Show();
            if (!CheckAccount()) { return; }
            // Caliburn.Micro's window manager applies these settings to the dialog window's
            // properties.
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            ResourceEditViewModel resourceEditTabViewModel = new ResourceEditViewModel();
            resourceEditTabViewModel.PrepareData();
            resourceEditTabViewModel.EmployeeResource = new ResourceInfoDto() { IsActive = true };
            resourceEditTabViewModel.IsAdding = true;
            AppContext.Instance.windowManager.
                ShowDialog(resourceEditTabViewModel, null, settings);
            if (resourceEditTabViewModel.Saved)
            {
                ResourceListItemModel resultItem = new ResourceListItemModel
                {
                    ForceLoad = true,
                    Item = resourceEditTabViewModel.EmployeeResource
                };
                this.Items.Add(resultItem);
                this.SelectedItem = resultItem;
            }
        }
        /// <summary>
        /// Loads the full record for the selected row with a FindComplex dispatch and opens it in a
        /// new ResourceInfoTab. It stops when nothing is selected or when HasErrorWithMsg reports
        /// the result as an error.
        /// </summary>
        public void DoOpen()
        {
            WaitCursor.Show();
            if (!CheckAccount()) { return; }
            if (SelectedItem == null || SelectedItem.Data == null) { return; }
            ColumnEventResult result = (ColumnEventResult)new EventDispatcher().
                Dispatch(new ColumnEvent(ColumnEvent.FindComplex)
                {
                    Id = SelectedItem.Item.Id
                });
            if (HasErrorWithMsg(result)) { return; }
            ResourceInfoTabViewModel tabModel = new ResourceInfoTabViewModel();
            ResourceInfoTabView tabView = new ResourceInfoTabView();
            tabModel.Complex = result.Complex;
            AppContext.Instance.appViewModel.AddNewTab(tabModel, tabView, true, true, true);
        }
        /// <summary>
        /// Assigning null through SearchStr also clears PageModel.FilterStr before the refresh.
        /// </summary>
        public void DoClearSearch()
        {
            this.SearchStr = null;
            DoSearch();
        }
        /// <summary>
        /// Each paging method moves PageModel.Current to a target computed by the page model, five
        /// or one page back or forward. It then refetches, and DoRefresh turns that into PageNum.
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
        /// Intentionally empty; this view refreshes through DoRefresh instead.
        /// </summary>
        protected override void RefreshView()
        {
        }
        /// <summary>
        /// Dispatches the reorder for the selected Id without checking its result, then refetches.
        /// Because _refreshPage restores the selection by Id, the moved row stays selected while it
        /// remains on the page.
        /// </summary>
        public void MoveUp()
        {
            WaitCursor.Show();
            if (SelectedItem == null) { return; }
            if (!CheckAccount()) { return; }
            new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.MoveUp)
            {
                Id = _selectedItem.Item.Id
            });
            DoRefresh();
        }
        /// <summary>
        /// Same as MoveUp but dispatches MoveDown.
        /// </summary>
        public void MoveDown()
        {
            WaitCursor.Show();
            if (SelectedItem == null) { return; }
            if (!CheckAccount()) { return; }
            new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.MoveDown)
            {
                Id = _selectedItem.Item.Id
            });
            DoRefresh();
        }
        /// <summary>
        /// Any Enter key-up routed here starts a search, whichever control has focus.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Enter))
            {
                DoSearch();
            }
        }
    }
}
