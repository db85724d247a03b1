/*
 * View model for a tab that shows the work shifts of one shift plan. It lets the user edit that
 * plan, create, edit and delete shifts, publish or unpublish all shifts of the plan, and open a
 * selection dialog for a shift. DoRefresh asks the server, through an EventDispatcher event, for
 * every shift of the plan and stores them sorted in PageModel. _refreshPage then rebuilds Items as
 * WorkShiftListItemModel rows and tries to keep the previous selection. Create, edit and delete
 * change PageModel and the rows locally instead of reloading, while the publish actions reload.
 * Every user action first shows the wait cursor and returns early if CheckAccount fails.
 */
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
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Windows;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Exported to the MEF container under its own type, so the tab is obtained by importing
    /// ManageWorkShiftTabViewModel.
    /// </summary>
    [Export(typeof(ManageWorkShiftTabViewModel))]
    public class ManageWorkShiftTabViewModel : ManagedViewModel<ManageWorkShiftTabView>
    {
        /// <summary>
        /// Only DoRefresh takes this lock, so two searches cannot overwrite PageModel.TotalItems
        /// and Items at the same time.
        /// </summary>
        private object _lock = new object();
        private TimeSpan _lockTimeout = TimeSpan.FromMilliseconds(20000);

        /// <summary>
        /// Starts as the resource title and is replaced by the plan title as soon as ShiftPlan is
        /// assigned.
        /// </summary>
        private string _displayName = SchedulerResource.Msg_Work_Hour_Work_Shift;

        public override string DisplayName { 
            get { return _displayName; }
            set
            {
                _displayName = value;
                NotifyOfPropertyChange(() => DisplayName);
            }
        }

        private ShiftPlanComplex _shiftPlan;
        /// <summary>
        /// The setter also raises PlanInfo, because that property is computed from this one. It
        /// replaces the tab title, and a null plan gives an empty title.
        /// </summary>
        public ShiftPlanComplex ShiftPlan
        {
            get { return _shiftPlan; }
            set
            {
                _shiftPlan = value;
                NotifyOfPropertyChange(() => ShiftPlan);
                NotifyOfPropertyChange(() => PlanInfo);
                this.DisplayName = _shiftPlan == null ? "" : _shiftPlan.Dto.Title;
            }
        }

        /// <summary>
        /// Has no backing field, so its change notifications come only from the ShiftPlan setter
        /// and from DoModifyPlan.
        /// </summary>
        public string PlanInfo
        {
            get {
                return ShiftPlan == null ? "" : ShiftPlan.Dto.Title;
            }
        }

        /// <summary>
        /// Loads the plan again by Id before opening the editor, so the dialog works on server data
        /// and the user sees NotFound if the plan is gone. After a save, the plan is fetched again
        /// by SavedItem.Id and only its Dto is replaced. The ShiftPlan setter therefore does not
        /// run, and the two notifications below are raised by hand.
        /// </summary>
        public void DoModifyPlan()
        {
            WaitCursor.Show();
            if (ShiftPlan == null)
                return;
            if (!CheckAccount())
                return;
            var eventResult = ((ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.FindById)
            {
                ItemId = this.ShiftPlan.Dto.Id
            }, null));

            if (eventResult.Dto == null)
            {
                PopUpUtil.NotFound();
                return;
            }

            // Caliburn's window manager copies the members of this dynamic settings object onto
            // the dialog window, so the dialog opens centred on the screen.
            dynamic setting = new System.Dynamic.ExpandoObject();
            setting.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ShiftPlanEditViewModel modelForEdit = new ShiftPlanEditViewModel();
            modelForEdit.Item = eventResult.Dto;
            modelForEdit.IsCreating = false;
            AppContext.Instance.windowManager.ShowDialog(modelForEdit, null, setting);
            if (modelForEdit.Saved)
            {
                ShiftPlanEventResult eventResult2 = ((ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.FindById)
                {
                    ItemId = modelForEdit.SavedItem.Id
                }, null));
                this.ShiftPlan.Dto = eventResult2.Dto;
                NotifyOfPropertyChange(() => this.ShiftPlan);
                NotifyOfPropertyChange(() => PlanInfo);
            }
        }

        private PagedItemListModel<WorkShiftDto> _pageModel;
        /// <summary>
        /// Assigning a new model rebuilds the rows at once through _refreshPage(false), which
        /// DoRefresh relies on when it creates the model.
        /// </summary>
        public PagedItemListModel<WorkShiftDto> PageModel
        {
            get { return _pageModel; }
            set
            {
                _pageModel = value;
                NotifyOfPropertyChange(() => PageModel);
                this._refreshPage(false);
            }
        }

        private string _itemInfo;
        /// <summary>
        /// Holds the "applied/total" text written by _refreshPage.
        /// </summary>
        public string ItemInto
        {
            get { return _itemInfo; }
            set
            {
                _itemInfo = value;
                NotifyOfPropertyChange(() => ItemInto);
            }
        }

        /// <summary>
        /// Wraps each item of _pageModel.Items in a new row and passes forceReload to the row's
        /// ForceLoad. A null model or a null item list gives an empty list with the text "0/0". The
        /// method logs how long it ran.
        /// </summary>
        private void _refreshPage(bool forceReload = false)
        {
            WaitCursor.Show();
            DateTime t1 = DateTime.Now;
            int count = 0;
            BindableCollection<WorkShiftListItemModel> items = new BindableCollection<WorkShiftListItemModel>();
            if (_pageModel != null && _pageModel.Items != null)
            {
                foreach (var view in _pageModel.Items)
                {
                    if (view.IsApplied)
                    {
                        count = count + 1;
                    }
                    items.Add(new WorkShiftListItemModel()
                    {
                        ForceLoad = forceReload,
                        Item = view
                    });
                }
            }
            // For example, 10 shifts of which 3 have IsApplied true give "3/10".
            ItemInto = count.ToString() + "/" + items.Count.ToString();
            this.Items = items;
            // Items has already been replaced, so the old selected row is no longer in the list.
            // It is matched by Item.Id to its new row.
            WorkShiftListItemModel oldSelectedItemModel = this.SelectedItem;
            this.SelectedItem = null;
            if (oldSelectedItemModel != null)
            {
                if (this.Items != null)
                {
                    foreach (var item in this.Items)
                    {
                        if (item.Item != null && item.Item.Id == oldSelectedItemModel.Item.Id)
                        {
                            this.SelectedItem = item;
                            break;
                        }
                    }
                }
            }
            // If the old shift is not found, the first row is selected. With no rows, SelectedItem
            // stays null and ItemSelected is false.
            if (this.SelectedItem == null)
            {
                if (this._items.Count > 0)
                {
                    this.SelectedItem = this._items[0];
                }
            }
            DateTime t2 = DateTime.Now;
            Common.Util.AppUtil.Log(Common.Util.LogLevel.INFO, "_refreshPage takes: " + (t2 - t1).TotalMilliseconds.ToString(), "refreshItem");
        }

        public void PrepareDate()
        {
            
        }

        /// <summary>
        /// Computed from the selection field, which is why the SelectedItem setter raises this
        /// property as well.
        /// </summary>
        public bool ItemSelected
        {
            get
            {
                return this._selectedItem != null;
            }
        }

        private BindableCollection<WorkShiftListItemModel> _items;
        public BindableCollection<WorkShiftListItemModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        private WorkShiftListItemModel _selectedItem;
        public WorkShiftListItemModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                NotifyOfPropertyChange(() => ItemSelected);
            }
        }

        /// <summary>
        /// A search is a full reload. The filter text itself reaches PageModel through the
        /// SearchStr setter, not through the server request.
        /// </summary>
        public void DoSearch()
        {
            this.DoRefresh();
        }

        private string _searchStr;
        public string SearchStr
        {
            get { return _searchStr; }
            set
            {
                _searchStr = value;
                NotifyOfPropertyChange(() => SearchStr);
                // PageModel must already exist here. DoRefresh creates it on first use.
                PageModel.FilterStr = _searchStr; 
            }
        }

        /// <summary>
        /// Creating PageModel here first triggers a rebuild over an empty model. The server search
        /// then runs under the lock, and its result is rebuilt with forceReload true so every row
        /// loads again.
        /// </summary>
        public void DoRefresh()
        {
            WaitCursor.Show();
            if (!CheckAccount())
                return;
            if (PageModel == null)
            {
                PageModel = new PagedItemListModel<WorkShiftDto>();
            }
            bool lockTaken = false;
            try
            {
                // Waits up to _lockTimeout (20 s) for any other refresh to finish. If the lock is
                // not acquired in that time, the refresh is skipped with no message.
                Monitor.TryEnter(_lock, _lockTimeout, ref lockTaken);
                if (lockTaken)
                {
                    PageModel.PageSize = 0;
                    var eventResult = (WorkShiftEventResult)new EventDispatcher().Dispatch(new WorkShiftEvent(WorkShiftEvent.SearchPagesItems)
                    {
                        PlanId = this.ShiftPlan.Id
                    }, null);
                    if (!eventResult.Success) {
                        PopUpUtil.Error(eventResult.Msg);
                        return;
                    }
                    // Sorted by ascending StartTime, so a shift starting at 08:00 is listed before
                    // one starting at 14:00.
                    PageModel.TotalItems = eventResult.Items.OrderBy(x => x.StartTime).ToList();
                    this._refreshPage(true);
                }
            }
            finally
            {
                // The lock is released only if it was taken. The early return after a failed
                // search also passes through here.
                if (lockTaken) { Monitor.Exit(_lock); }
            }
        }

        /// <summary>
        /// The new shift belongs to the current plan and runs from now (UTC) to 30 minutes later.
        /// After a save, it is added to PageModel, appended as a row and selected without calling
        /// _refreshPage. It therefore sits at the end of the list until the next refresh.
        /// </summary>
        public void DoCreate()
        {
            WaitCursor.Show();
            if (!CheckAccount())
                return;
            dynamic setting = new System.Dynamic.ExpandoObject();
            setting.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            WorkShiftEditViewModel modelForCreate = new WorkShiftEditViewModel();
            modelForCreate.PrepareData();
            // For example, a start of 09:00 UTC gives an end of 09:30 UTC.
            modelForCreate.Item = new WorkShiftDto()
            {
                PlanId = this.ShiftPlan.Dto.Id,
                StartTime = DateTime.UtcNow,
                EndTime = DateTime.UtcNow.AddMinutes(30),
            };
            modelForCreate.IsCreating = true;
            AppContext.Instance.windowManager.ShowDialog(modelForCreate, null, setting);
            if (modelForCreate.Saved)
            {
                WorkShiftListItemModel m = new WorkShiftListItemModel()
                {
                    ForceLoad = true,
                    Item = modelForCreate.UpdatedItem
                };
                this.PageModel.AddItem(modelForCreate.UpdatedItem);
                this.Items.Add(m);
                this.SelectedItem = m;
            }
        }

        /// <summary>
        /// Fetches the selected shift again by Id so the editor gets current data. After a save,
        /// the existing row is updated in place: ForceLoad is set before Item is replaced, the same
        /// order used when rows are built.
        /// </summary>
        public void DoEdit()
        {
            WaitCursor.Show();
            if (!CheckAccount())
                return;
            if (this.SelectedItem == null || this.SelectedItem.Data == null) { return; }
            var eventResult = (WorkShiftEventResult)new EventDispatcher().Dispatch(new WorkShiftEvent(WorkShiftEvent.FindById)
            {
                WorkShiftId = this._selectedItem.Data.Id
            }, null);

            if (eventResult.Dto == null)
            {
                PopUpUtil.NotFound();
                return;
            }

            dynamic setting = new System.Dynamic.ExpandoObject();
            setting.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            WorkShiftEditViewModel modelForEdit = new WorkShiftEditViewModel();
            modelForEdit.PrepareData();
            modelForEdit.Item = eventResult.Dto;
            modelForEdit.IsCreating = false;
            AppContext.Instance.windowManager.ShowDialog(modelForEdit, null, setting);
            if (modelForEdit.Saved)
            {
                this.SelectedItem.ForceLoad = true;
                this.SelectedItem.Item = modelForEdit.UpdatedItem;
            }
        }

        /// <summary>
        /// Needs a selected shift with a non-empty Id and the user's confirmation. After the server
        /// deletes the shift, it is removed from PageModel and the rows are rebuilt without a
        /// forced reload. If the deleted shift no longer appears, the first row becomes selected.
        /// </summary>
        public void DoDelete()
        {
            WaitCursor.Show();
            if (!CheckAccount())
                return;
            if (this.SelectedItem == null || this.SelectedItem.Data == null || String.IsNullOrEmpty(this._selectedItem.Data.Id)) { return; }
            if (PopUpUtil.ConfirmDelete())
            {
                var eventResult = (WorkShiftEventResult)new EventDispatcher().Dispatch(new WorkShiftEvent(WorkShiftEvent.DeleteById)
                {
                    WorkShiftId = this.SelectedItem.Data.Id
                }, null);
                if (!eventResult.Success)
                {
                    PopUpUtil.Error(eventResult.Msg);
                    return;
                }
                this.PageModel.DeleteItem(this.SelectedItem.Item);
                this._refreshPage();
            }
        }

        /// <summary>
        /// Publishes every shift of the plan on the server, reports how many were affected, then
        /// reloads so IsApplied and the counter text match the server.
        /// </summary>
        public void PublishAll()
        {
            WaitCursor.Show();
            if (!CheckAccount())
                return;
            if (ShiftPlan == null)
                return;

            var eventResult = ((ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.PublishAll)
            {
                PlanId = this.ShiftPlan.Id
            }, null));

            if (!eventResult.Success)
            {
                PopUpUtil.Error(eventResult.Msg);
                return;
            }
            PopUpUtil.Info(string.Format(SchedulerResource.Msg_Published_Items, eventResult.Count));
            DoRefresh();
        }

        /// <summary>
        /// Mirrors PublishAll with the UnPublishAll event and its own count message, and also ends
        /// with a full reload.
        /// </summary>
        public void UnPublishAll()
        {
            WaitCursor.Show();
            if (!CheckAccount())
                return;
            if (ShiftPlan == null)
                return;

            var eventResult = ((ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.UnPublishAll)
            {
                PlanId = this.ShiftPlan.Id
            }, null));

            if (!eventResult.Success)
            {
                PopUpUtil.Error(eventResult.Msg);
                return;
            }
            PopUpUtil.Info(string.Format(SchedulerResource.Msg_UnPublished_Items, eventResult.Count));
            DoRefresh();
        }

        /// <summary>
        /// Opens the selection dialog for the selected shift's Dto. Cancelling changes nothing. If
        /// the dialog returns no updated item, the whole list is reloaded; otherwise only the
        /// selected row is replaced, with ForceLoad set first.
        /// </summary>
        public void ShowMagic()
        {
            if (!this.CheckAccount()) { return; }
            if (this.SelectedItem == null || this.SelectedItem.Data == null) { return; }

            WaitCursor.Show();
            dynamic setting = new System.Dynamic.ExpandoObject();
            setting.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            WorkShiftMagicSelectViewModel modelForEdit = new WorkShiftMagicSelectViewModel();
            modelForEdit.Item = this.SelectedItem.Data.Dto;
            AppContext.Instance.windowManager.ShowDialog(modelForEdit, null, setting);
            if (modelForEdit.IsCancelled) { return; }

            if (modelForEdit.UpdatedItem == null)
            {
                this.DoRefresh();
            }
            if (modelForEdit.UpdatedItem != null)
            {
                this.SelectedItem.ForceLoad = true;
                this.SelectedItem.Item = modelForEdit.UpdatedItem;
            }
        }

        /// <summary>
        /// The base class's refresh hook does nothing in this tab. Reloading goes through
        /// DoRefresh.
        /// </summary>
        protected override void RefreshView()
        {

        }
    }
}
