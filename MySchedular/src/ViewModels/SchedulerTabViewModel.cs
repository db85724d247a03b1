/*
 * Drives one scheduler tab: it shows a day of appointments and events on a calendar control,
 * filters them by status and resource title, searches appointments into extra tabs, and opens
 * editors, reports and patient views from calendar items. LoadData must run first: it caches the
 * calendar control, fills the search combo boxes and selects today, which builds a
 * SchedulerRepoUtil for the visible range and then refreshes the calendar on the UI dispatcher.
 * Every later date change replaces that repo util, and most other members work through whichever
 * one is current. Push notifications on the appointment and event channels refresh single items in
 * the background. Repo load events feed the counters behind the progress percentage.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Common;
using Common.Util;
using Dto;
using LocalService;
using MySchedular.Com;
using MySchedular.Other;
using MySchedular.Report;
using MySchedular.Util;
using MySchedular.Views;
using Quavovik.MyCalendar.Common;
using Quavovik.MyCalendar.Util;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using Quavovik.Controls;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Exported through MEF under its own type so the container can create the tab model. It also
    /// implements TabModelIntf so the tab that hosts it can hand over its TabItem for title
    /// updates.
    /// </summary>
    [Export(typeof(SchedulerTabViewModel))]
    public class SchedulerTabViewModel : ManagedViewModel<SchedulerTabView>, TabModelIntf
    {
        /// <summary>
        /// Local settings service that holds the per-machine show/hide flags behind the status
        /// toggles, the all-columns switch and the LocalCfg read in RefreshCalender.
        /// </summary>
        private LocalAppMainService localAppService = new LocalAppMainService();

        /// <summary>
        /// Registers both push-channel handlers under this instance's InstanceId.
        /// OnCloseEventHandler removes the registration with that same id, so the handlers stay
        /// attached until the close handler runs.
        /// </summary>
        public SchedulerTabViewModel()
        {
            //sig R
            AppContext.Instance.sigRClient.Register(this.InstanceId, SigRClient.CHANNEL_APPT, apptChangeHandler);
            AppContext.Instance.sigRClient.Register(this.InstanceId, SigRClient.CHANNEL_EVNT, evntChangeHandler);
        }

        /// <summary>
        /// Used for the hosting tab's title; it stays empty until a date is selected.
        /// </summary>
        public override String DisplayName
        {
            get
            {
                if (selectedDate.HasValue)
                {
                    return SchedulerResource.C_Scheduler + " " + selectedDate.Value.ToShortDateString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Unregisters every channel registered for this InstanceId in one call, so neither change
        /// handler fires after the tab is closed.
        /// </summary>
        public void OnCloseEventHandler(object sender, EventArgs e)
        {
            AppContext.Instance.sigRClient.UnRegister(InstanceId);
            AppUtil.Log(LogLevel.VERBOSE, "scheduler unregister event handler", "SchedulerTabViewModel");
        }

        /// <summary>
        /// Replaced each time SelectedDate is assigned and null before the first assignment.
        /// Members that dereference it therefore need LoadData to have run first.
        /// </summary>
        private SchedulerRepoUtil repoUtil;

        BindableCollection<ApptItem> _apptSearchResults;
        public BindableCollection<ApptItem> ApptSearchResults
        {
            get { return _apptSearchResults; }
            set
            {
                _apptSearchResults = value;
                NotifyOfPropertyChange(() => ApptSearchResults);
            }
        }

        ApptItem _selectedApptSearchResult;
        public ApptItem SelectedApptSearchResult
        {
            get { return _selectedApptSearchResult; }
            set
            {
                _selectedApptSearchResult = value;
                NotifyOfPropertyChange(() => SelectedApptSearchResult);
            }
        }

        /// <summary>
        /// Hides the waiting-list panel when the waiting list is disabled in the other config, and
        /// shows it otherwise.
        /// </summary>
        protected override void RefreshView()
        {
            ThisView.layoutProcessing.Visibility = AppContext.Instance.otherCfg.DisableWaitingList ? Visibility.Hidden : Visibility.Visible;
        }


        /// <summary>
        /// Returns null until the first date selection has created the repo util.
        /// </summary>
        public Appointments Appts
        {
            get
            {
                if (repoUtil != null) { return repoUtil.Repo.Appts; }
                return null;
            }
        }

        /// <summary>
        /// Re-entrancy flag. RefreshCalender returns at once while it is true, and
        /// RefreshCanelderContent sets it and clears it in a finally block.
        /// </summary>
        private bool refreshingCalendar = false;
        /// <summary>
        /// The calendar control from the view, cached by LoadData. The SelectedDate setter and
        /// RefreshCalender write straight to it.
        /// </summary>
        private Quavovik.Controls.QuavovikCalendar calendar;

        private Appointment _selectedAppt;
        public Appointment SelectedAppt
        {
            get { return _selectedAppt; }
            set
            {
                _selectedAppt = value;
                NotifyOfPropertyChange(() => SelectedAppt);
            }
        }

        /// <summary>
        /// Entries whose ItemType is "EVENT" open the event editor. Every other type is treated as
        /// an appointment and loaded by id, as in OnOpenAppt.
        /// </summary>
        public void EditSelectedAppt()
        {
            if (_selectedAppt == null) { return; }
            if ("EVENT".Equals(_selectedAppt.ItemType))
            {
                OpenEvent(_selectedAppt);
                return;
            }
            OpenAppt(_selectedAppt);
        }

        /// <summary>
        /// Runs when a push notification names a changed appointment. Empty ids are ignored. The
        /// lambda reads the repoUtil field when the task runs, so the refresh goes to whichever
        /// repo util is current at that moment.
        /// </summary>
        private void apptChangeHandler(String channel, String apptId)
        {
            //call backen to get ApptItem
            if (String.IsNullOrEmpty(apptId)) { return; }
            // Runs on a thread-pool task so the notification callback does not wait for the
            // backend fetch.
            Task.Factory.StartNew(() => repoUtil.RefreshAppt(apptId));
        }

        /// <summary>
        /// Event counterpart of apptChangeHandler, with the same empty-id check and the same
        /// background refresh through the current repo util.
        /// </summary>
        private void evntChangeHandler(String channel, String evntId)
        {
            //call backen to get MyEvent
            if (String.IsNullOrEmpty(evntId)) { return; }
            Task.Factory.StartNew(() => repoUtil.RefreshEvent(evntId));
        }

        /// <summary>
        /// Builds both search combo boxes. Each list starts with a placeholder item whose Id is
        /// left unset, so index 0 always exists. doSearchAppt reads an empty Id as "no filter".
        /// </summary>
        private void PrepareSearch()
        {
            //Fill Resource
            ColumnEventResult res = new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.FindUsingAppt) { VenderId = CurrentUser.Vender.Id }) as ColumnEventResult;
            // Resources come from the ResourceDic of the column lookup. The dictionary key becomes
            // the item Id and the value becomes the display text.
            List<ComboBoxListItem> resCbi = new List<ComboBoxListItem>();
            resCbi.Add(new ComboBoxListItem { Display = SchedulerResource.C_Resource + ":" + SchedulerResource.Msg_Not_Selected });
            foreach (var r in res.ResourceDic)
            {
                resCbi.Add(new ComboBoxListItem { Id = r.Key, Display = r.Value });
            }
            // The setter picks index 0 only when nothing was selected yet. The next line forces
            // the placeholder either way.
            SearchApptResources = resCbi;
            SelectedSearchApptResource = resCbi[0];

            //Fill Service
            MyServEventResult services = new EventDispatcher().Dispatch(new MyServEvent(MyServEvent.FindAll) { VenderId = CurrentUser.Vender.Id }) as MyServEventResult;
            List<ComboBoxListItem> cbis = new List<ComboBoxListItem>();
            cbis.Add(new ComboBoxListItem { Display = SchedulerResource.C_Service + ":" + SchedulerResource.Msg_Not_Selected });
            foreach (var i in services.Services)
            {
                cbis.Add(new ComboBoxListItem { Id = i.Id, Display = i.Name });
            }
            SearchApptServices = cbis;
            SelectedSearchApptService = cbis[0];
        }

        /// <summary>
        /// Handler for the calendar's open request. Senders that are not an Appointment are
        /// ignored. The schedule permission is checked before anything is fetched.
        /// </summary>
        private void OnOpenAppt(Object sender, EventArgs e)
        {
            if (sender is Appointment)
            {
                if (!HasPermission(Permission.ACCESS_SCHEDULE))
                {
                    PopUpUtil.AccessDeny(Permission.ACCESS_SCHEDULE);
                    return;
                }

                Appointment apptItem = sender as Appointment;
                if ("EVENT".Equals(apptItem.ItemType))
                {
                    OpenEvent(apptItem);
                }
                else
                {
                    OpenAppt(apptItem);
                }
            }
            return;
        }

        /// <summary>
        /// Handler for a create request from an empty timeslot. It applies the same permission
        /// check as opening, then opens a new-appointment editor for that slot.
        /// </summary>
        private void OnCreateAppt(Object sender, EventArgs e)
        {
            if (sender is CalendarTimeslotItem)
            {
                if (!HasPermission(Permission.ACCESS_SCHEDULE))
                {
                    PopUpUtil.AccessDeny(Permission.ACCESS_SCHEDULE);
                    return;
                }
                CalendarTimeslotItem item = sender as CalendarTimeslotItem;
                if (item != null)
                {
                    CreateNewAppt(item);
                }
            }
        }

        /// <summary>
        /// Flips the stored all-columns flag and then reloads columns and items. The column set may
        /// differ with the flag, so a plain item refresh would not be enough.
        /// </summary>
        public void showHideAllColumns()
        {
            WaitCursor.Show();
            Boolean show = localAppService.getShowAllColumns();
            localAppService.setShowAllColumns(!show);
            RefreshCanelderContent();
            NotifyOfPropertyChange(() => AllColumnsVisible);
        }

        /// <summary>
        /// Each status toggle follows the same pattern: read the stored flag, store its negation,
        /// add or remove the status from the repo's accepted set, re-filter, and notify the
        /// matching light. For example, getShowNew false means the flag becomes true, NEW is added,
        /// and NewApptLightVisible becomes Visible.
        /// </summary>
        public void showHideApptNew()
        {
            WaitCursor.Show();
            Boolean show = localAppService.getShowNew();
            localAppService.setShowNew(!show);
            // show holds the value before the flip, so false here means the status is now being
            // shown.
            if (!show)
            {
                repoUtil.Repo.AddAcceptedStatus(ApptStatus.NEW);
            }
            else
            {
                repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.NEW);
            }
            // Re-filters the items already loaded against the new accepted statuses.
            repoUtil.Repo.RefreshItems();
            NotifyOfPropertyChange(() => NewApptLightVisible);
        }

        /// <summary>
        /// The indicator light reads the stored flag on every get. It is Hidden rather than
        /// Collapsed, so the light keeps its layout space.
        /// </summary>
        public Visibility NewApptLightVisible
        {
            get
            {
                if (localAppService.getShowNew())
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        public void showHideApptCheckin()
        {
            WaitCursor.Show();
            Boolean show = localAppService.getShowCheckin();
            localAppService.setShowCheckin(!show);
            if (!show)
            {
                repoUtil.Repo.AddAcceptedStatus(ApptStatus.CHECK_IN);
            }
            else
            {
                repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.CHECK_IN);
            }
            repoUtil.Repo.RefreshItems();
            NotifyOfPropertyChange(() => CheckInApptLightVisible);
        }

        public Visibility CheckInApptLightVisible
        {
            get
            {
                if (localAppService.getShowCheckin())
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        public void showHideApptClosed()
        {
            WaitCursor.Show();
            Boolean show = localAppService.getShowClosed();
            localAppService.setShowClosed(!show);
            if (!show)
            {
                repoUtil.Repo.AddAcceptedStatus(ApptStatus.CLOSED);
            }
            else
            {
                repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.CLOSED);
            }
            repoUtil.Repo.RefreshItems();
            NotifyOfPropertyChange(() => ClosedApptLightVisible);
        }

        public Visibility ClosedApptLightVisible
        {
            get
            {
                if (localAppService.getShowClosed())
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        public void showHideApptBilled()
        {
            WaitCursor.Show();
            Boolean show = localAppService.getShowBilled();
            localAppService.setShowBilled(!show);
            if (!show)
            {
                repoUtil.Repo.AddAcceptedStatus(ApptStatus.BILLED);
            }
            else
            {
                repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.BILLED);
            }
            repoUtil.Repo.RefreshItems();
            NotifyOfPropertyChange(() => BilledApptLightVisible);
        }

        public Visibility BilledApptLightVisible
        {
            get
            {
                if (localAppService.getShowBilled())
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        public void showHideApptPaid()
        {
            WaitCursor.Show();
            Boolean show = localAppService.getShowPaid();
            localAppService.setShowPaid(!show);
            if (!show)
            {
                repoUtil.Repo.AddAcceptedStatus(ApptStatus.PAID);
            }
            else
            {
                repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.PAID);
            }
            repoUtil.Repo.RefreshItems();
            NotifyOfPropertyChange(() => PaidApptLightVisible);
        }

        public Visibility PaidApptLightVisible
        {
            get
            {
                if (localAppService.getShowPaid())
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        public void showHideApptHasBalance()
        {
            WaitCursor.Show();
            Boolean show = localAppService.getShowHasBalance();
            localAppService.setShowHasBalance(!show);
            if (!show)
            {
                repoUtil.Repo.AddAcceptedStatus(ApptStatus.HAS_BALANCE);
            }
            else
            {
                repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.HAS_BALANCE);
            }
            repoUtil.Repo.RefreshItems();
            NotifyOfPropertyChange(() => HasBalanceApptLightVisible);
        }

        public Visibility HasBalanceApptLightVisible
        {
            get
            {
                if (localAppService.getShowHasBalance())
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Same toggle pattern for cancelled appointments. The new value is written through
        /// setShowCancelledLocal, while the light below reads getShowCancelled.
        /// </summary>
        public void showHideApptCancelled()
        {
            WaitCursor.Show();
            Boolean show = localAppService.getShowCancelled();
            localAppService.setShowCancelledLocal(!show);
            if (!show)
            {
                repoUtil.Repo.AddAcceptedStatus(ApptStatus.CANCELLED);
            }
            else
            {
                repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.CANCELLED);
            }
            repoUtil.Repo.RefreshItems();
            NotifyOfPropertyChange(() => CancelledApptLightVisible);
        }

        public Visibility CancelledApptLightVisible
        {
            get
            {
                if (localAppService.getShowCancelled())
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Reflects the all-columns flag that showHideAllColumns flips.
        /// </summary>
        public Visibility AllColumnsVisible
        {
            get
            {
                if (localAppService.getShowAllColumns())
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }

            }
        }

        /// <summary>
        /// Assigning SelectedDate rebuilds the repo util and reloads the day. The main calendar's
        /// DisplayDate is moved separately so the date picker shows today as well.
        /// </summary>
        public void GotoToday()
        {
            WaitCursor.Show();
            SelectedDate = DateTime.Now;
            ThisView.MainCalendar.DisplayDate = DateTime.Now;
        }

        public void GoToDate()
        {
        }

        /// <summary>
        /// Reassigning the same date reruns the whole setter. That builds a fresh repo util and
        /// reloads the current day.
        /// </summary>
        public void RefreshCurrentDay()
        {
            WaitCursor.Show();
            SelectedDate = selectedDate;
        }

        private DateTime? selectedDate;
        /// <summary>
        /// Setting a date rebuilds the data path for the day. The calendar is pointed at the date,
        /// a new SchedulerRepoUtil is created for the calendar's visible range, and its load events
        /// are wired to the progress counters. The UI refresh is then queued on the dispatcher. A
        /// null date falls back to DateTime.Now for the calendar.
        /// </summary>
        public DateTime? SelectedDate
        {
            get
            {
                return selectedDate;
            }
            set
            {
                selectedDate = value;
                AppUtil.Log(LogLevel.VERBOSE, "Selected date: " + selectedDate.ToString(), "SchedulerTabViewModel");
                // CurrentDate is set before ViewStart and ViewEnd are read for the new repo util's
                // range.
                calendar.CurrentDate = selectedDate.HasValue ? selectedDate.Value : DateTime.Now;

                calendar.StartHour = (HourOption)AppContext.Instance.appCfg.getIntValue(SettingKey.DAY_START_HOUR);
                calendar.EndHour = (HourOption)AppContext.Instance.appCfg.getIntValue(SettingKey.DAY_END_HOUR);

                // A new repo util is created each time. Collections and handlers from the previous
                // one are not reused.
                repoUtil = new SchedulerRepoUtil(calendar.ViewStart, calendar.ViewEnd, CurrentUser);
                repoUtil.ApptLoadedEventHandler += RepoUtil_ApptLoadedEventHandler;
                repoUtil.EvntLoadedEventHandler += RepoUtil_EvntLoadedEventHandler;
                repoUtil.ItemLoadedEventHandler += RepoUtil_ItemLoadedEventHandler;

                // The calendar binds directly to the repo's Columns and Appts collections, so
                // later repo refreshes show up without reassigning these properties.
                calendar.Columns = repoUtil.Repo.Columns;
                calendar.Appointments = repoUtil.Repo.Appts;

                // The thread-pool task only queues work onto the WPF dispatcher with BeginInvoke.
                // The date notifications, the header text and RefreshCalender therefore run on the
                // UI thread, after this setter has returned.
                Task.Run(() =>
                {
                    Application.Current.Dispatcher.BeginInvoke(((System.Action)(() =>
                    {
                        NotifyOfPropertyChange(() => DateDisplay);
                        NotifyOfPropertyChange(() => SelectedDate);
                        (GetView() as SchedulerTabView).SchedulerTab.Header = SchedulerResource.C_Scheduler+" "+DateDisplay;

                        RefreshCalender();
                    })));
                });
                // Keeps the hosting tab's title in step with the new date. A ClosableTab takes the
                // text through Title, and a plain TabItem through Header.
                if (tabItem != null)
                {
                    if (tabItem is ClosableTab)
                    {
                        (tabItem as ClosableTab).Title = DisplayName;
                    }
                    else
                    {
                        tabItem.Header = DisplayName;
                    }
                }
            }
        }
        /// <summary>
        /// Guards the read-add-write of the progress counters in the three repo load handlers
        /// below, so their updates do not interleave.
        /// </summary>
        Object refreshItemLock = new Object();
        /// <summary>
        /// Adds the number of items just loaded to the loaded count. If loaded passes the total,
        /// the ApptLoaded setter raises the total to match.
        /// </summary>
        private void RepoUtil_ItemLoadedEventHandler(object sender, int e)
        {
            lock (refreshItemLock)
            {
                ApptLoaded = _apptLoaded + e;
            }

        }

        /// <summary>
        /// Adds the number of events the repo reports to the appointment total, not the event
        /// total. The progress percentage uses both totals together.
        /// </summary>
        private void RepoUtil_EvntLoadedEventHandler(object sender, int e)
        {
            lock (refreshItemLock)
            {
                ApptTotal = _apptTotal + e;
            }
        }

        /// <summary>
        /// Adds the number of appointments the repo reports to the total that the progress
        /// percentage divides by.
        /// </summary>
        private void RepoUtil_ApptLoadedEventHandler(object sender, int e)
        {
            lock (refreshItemLock)
            {
                ApptTotal = _apptTotal + e;
            }
        }

        /// <summary>
        /// Long date for the tab header, or empty when no date is selected.
        /// </summary>
        public string DateDisplay
        {
            get
            {
                if (selectedDate.HasValue)
                {
                    return selectedDate.Value.ToLongDateString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Resource-title filter choices, rebuilt by RefreshColumns. The first item is always the
        /// "All" entry with an empty Id.
        /// </summary>
        IList<ComboBoxListItem> _resTitles;
        public IList<ComboBoxListItem> ResTitles
        {
            get
            {
                return _resTitles;
            }
            set
            {
                _resTitles = value;
                NotifyOfPropertyChange(() => ResTitles);
            }
        }

        private ComboBoxListItem _selectedResTitle;

        /// <summary>
        /// Choosing a title writes its Id into the repo's DisplayTitle and refreshes everything.
        /// The "All" entry sets it to the empty string. A null value only raises the notification.
        /// </summary>
        public ComboBoxListItem SelectedResTitle
        {
            get
            {
                return _selectedResTitle;
            }
            set
            {
                _selectedResTitle = value;
                NotifyOfPropertyChange(() => SelectedResTitle);
                if (_selectedResTitle != null)
                {
                    // Touches repoUtil, so this setter needs a date to have been selected first.
                    repoUtil.Repo.DisplayTitle = _selectedResTitle.Id;
                    repoUtil.Repo.RefreshAll();
                }
            }
        }

        string _custName;
        public string CustName
        {
            get { return _custName; }
            set
            {
                _custName = value;
                NotifyOfPropertyChange(() => CustName);
            }
        }

        String _custTelEmail;
        public String CustTelEmail
        {
            get { return _custTelEmail; }
            set
            {
                _custTelEmail = value;
                NotifyOfPropertyChange(() => CustTelEmail);
            }
        }

        /// <summary>
        /// Assigning a list selects its first item only when nothing was selected yet, so an empty
        /// list throws here. PrepareSearch always supplies the placeholder at index 0.
        /// </summary>
        IList<ComboBoxListItem> _searchApptResources;
        public IList<ComboBoxListItem> SearchApptResources
        {
            get { return _searchApptResources; }
            set
            {
                _searchApptResources = value;
                if (_selectedSearchApptResource == null)
                {
                    SelectedSearchApptResource = _searchApptResources[0];
                }
                NotifyOfPropertyChange(() => SearchApptResources);
            }
        }

        ComboBoxListItem _selectedSearchApptResource;
        public ComboBoxListItem SelectedSearchApptResource
        {
            get { return _selectedSearchApptResource; }
            set
            {
                _selectedSearchApptResource = value;
                NotifyOfPropertyChange(() => SelectedSearchApptResource);
            }
        }

        /// <summary>
        /// Same first-item rule as SearchApptResources, applied to the service list.
        /// </summary>
        IList<ComboBoxListItem> _searchApptServices;
        public IList<ComboBoxListItem> SearchApptServices
        {
            get { return _searchApptServices; }
            set
            {
                _searchApptServices = value;
                if (_selectedSearchApptService == null)
                {
                    SelectedSearchApptService = _searchApptServices[0];
                }
                NotifyOfPropertyChange(() => SearchApptServices);
            }
        }

        ComboBoxListItem _selectedSearchApptService;
        public ComboBoxListItem SelectedSearchApptService
        {
            get { return _selectedSearchApptService; }
            set
            {
                _selectedSearchApptService = value;
                NotifyOfPropertyChange(() => SelectedSearchApptService);
            }
        }
        /// <summary>
        /// Each colour property parses a config string into MyColor, converts it to a WPF Color and
        /// returns that Color's string form for the legend binding. The value is re-read from
        /// config on every get, so a property notification is enough to pick up a changed setting.
        /// </summary>
        public string ApptNewColor
        {
            get
            {
                return new MyColor().FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_NEW_COLOR)).ToColor().ToString();
            }
        }
        public string ApptCheckedInColor
        {
            get
            {
                return new MyColor().FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_CHECKED_IN_COLOR)).ToColor().ToString();
            }
        }
        public string ApptClosedColor
        {
            get
            {
                return new MyColor().FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_CLOSED_COLOR)).ToColor().ToString();
            }
        }
        public string ApptBilledColor
        {
            get
            {
                return new MyColor().FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_BILLED_COLOR)).ToColor().ToString();
            }
        }
        public string ApptPaidColor
        {
            get
            {
                return new MyColor().FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_PAID_COLOR)).ToColor().ToString();
            }
        }
        public string ApptHasBalanceColor
        {
            get
            {
                return new MyColor().FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_HAS_BALANCE_COLOR)).ToColor().ToString();
            }
        }

        public string ApptCancelledColor
        {
            get
            {
                return new MyColor().FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_CANCELLED_COLOR)).ToColor().ToString();
            }
        }

        public string ShowHideBtnToolTip
        {
            get
            {
                return SchedulerResource.ToolTip_ShowHide_Appt;
            }
        }

        /// <summary>
        /// Applies the display settings to the calendar, rebuilds the accepted-status filter from
        /// the local config, and then reloads columns and items. The refreshingCalendar flag makes
        /// a nested or repeated call return at once.
        /// </summary>
        public void RefreshCalender()
        {
            try
            {
                if (refreshingCalendar) { return; }
                refreshingCalendar = true;
                WaitCursor.Show();
                calendar.ColumnWidth = AppContext.Instance.appCfg.getIntValue(SettingKey.COLUMN_WIDTH);
                calendar.HeaderHeight = AppContext.Instance.appCfg.getIntValue(SettingKey.HEADER_HEIGHT);
                calendar.RowHeight = AppContext.Instance.appCfg.getIntValue(SettingKey.ROW_HEIGHT);

                // The slot size in minutes is mapped to a calendar time scale. Values with no
                // mapping fall back to fifteen minutes.
                calendar.TimeScale = TimeToScale(AppContext.Instance.appCfg.getIntValue(SettingKey.TIME_SLOT_SIZE));
                calendar.StartHour = (HourOption)AppContext.Instance.appCfg.getIntValue(SettingKey.DAY_START_HOUR);
                calendar.EndHour = (HourOption)AppContext.Instance.appCfg.getIntValue(SettingKey.DAY_END_HOUR);

                calendar.PeakTimeslotBackground = new SolidColorBrush(new MyColor().FromStr(AppContext.Instance.appCfg.getValue(SettingKey.PEAK_TS_BACK_COLOR)).ToColor());
                calendar.OffPeakTimeslotBackground = new SolidColorBrush(new MyColor().FromStr(AppContext.Instance.appCfg.getValue(SettingKey.OFF_PEAK_TS_BACK_COLOR)).ToColor());

                // Lets the legend re-read the colour settings, which may have changed since the
                // last refresh.
                NotifyOfPropertyChange(() => ApptNewColor);
                NotifyOfPropertyChange(() => ApptCheckedInColor);
                NotifyOfPropertyChange(() => ApptBilledColor);
                NotifyOfPropertyChange(() => ApptPaidColor);
                NotifyOfPropertyChange(() => ApptCancelledColor);

                // The filter is rebuilt from scratch: all statuses are accepted first, then each
                // one the config hides is removed. Cancelled is the one flag stated the other way
                // round, so it is removed when ShowCancelled is false.
                LocalCfg cfg = localAppService.getLocalCfg();
                repoUtil.Repo.AcceptedAll();
                if (!cfg.ShowCancelled) { repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.CANCELLED); }
                if (cfg.HideBilled) { repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.BILLED); }
                if (cfg.HideCheckedIn) { repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.CHECK_IN); }
                if (cfg.HideClosed) { repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.CLOSED); }
                if (cfg.HideHasBalance) { repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.HAS_BALANCE); }
                if (cfg.HideNew) { repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.NEW); }
                if (cfg.HidePaid) { repoUtil.Repo.RemoveAcceptedStatus(ApptStatus.PAID); }
                // RefreshCanelderContent clears refreshingCalendar in its finally block. The catch
                // below also clears it, so a failure here does not block later refreshes.
                RefreshCanelderContent();
            }
            catch (Exception ex)
            {
                // Errors are logged and shown to the user and not rethrown. This method runs from
                // a dispatcher callback, so there is no caller to catch them.
                refreshingCalendar = false;
                AppUtil.Log(LogLevel.VERBOSE, ex.Message, "SchedulerRepoUtils");
                PopUpUtil.Error(ex.Message);
            }
        }

        /// <summary>
        /// Reloads columns and then items, in that order. RefreshColumns ends by setting
        /// SelectedResTitle, which triggers the repo's RefreshAll, before the item reload starts.
        /// </summary>
        private void RefreshCanelderContent()
        {
            refreshingCalendar = true;
            try
            {
                WaitCursor.Show();
                RefreshColumns();
                RefreshItems();
            }
            finally
            {
                refreshingCalendar = false;
            }

            // Raised after the flag is cleared, so any binding that re-reads Appts sees the repo's
            // current collection.
            NotifyOfPropertyChange(() => Appts);
        }

        /// <summary>
        /// Fetches the columns and rebuilds the title filter list. Empty titles are skipped and
        /// duplicates are kept out by titleDic. When the current user has a RefId, only the column
        /// whose Id matches is listed, and the loop stops there. For example, titles A, B, A give
        /// All, A, B; with a RefId that matches B's column, the list is All, B.
        /// </summary>
        private void RefreshColumns()
        {
            repoUtil.RefreshColumns();
            IList<ComboBoxListItem> list = new List<ComboBoxListItem>();
            list.Add(new ComboBoxListItem { Id = "", Display = SchedulerResource.C_All });
            Dictionary<String, String> titleDic = new Dictionary<String, String>();
            foreach (Quavovik.MyCalendar.Common.Column c in repoUtil.Repo.Columns)
            {
                if (!String.IsNullOrEmpty(c.Title))
                {
                    if (!titleDic.ContainsKey(c.Title))
                    {
                        if (!String.IsNullOrEmpty(CurrentUser.RefId))
                        {
                            if (!c.Id.Equals(CurrentUser.RefId)) { continue; }
                            else
                            {
                                list.Add(new ComboBoxListItem { Id = c.Title, Display = c.Title });
                                titleDic.Add(c.Title, c.Title);
                                break;
                            }
                        }
                        else
                        {
                            list.Add(new ComboBoxListItem { Id = c.Title, Display = c.Title });
                            titleDic.Add(c.Title, c.Title);
                        }
                    }
                }
            }
            ResTitles = list;
            // Defaults to "All", then keeps the previously displayed title if it is still in the
            // list. Matching is by Display text, which equals the title.
            ComboBoxListItem comboSel = ResTitles[0];
            LocalCfg cf = localAppService.getLocalCfg();
            if (!string.IsNullOrEmpty(repoUtil.Repo.DisplayTitle))
            {
                foreach (ComboBoxListItem item in ResTitles)
                {
                    if (item.Display.Equals(repoUtil.Repo.DisplayTitle))
                    {
                        comboSel = item;
                        break;
                    }
                }
            }
            // This goes through the setter, so the repo's DisplayTitle is rewritten and RefreshAll
            // runs again.
            SelectedResTitle = comboSel;
        }

        /// <summary>
        /// Setting both totals to zero also zeroes the loaded counts through their setters, so
        /// progress starts from a clean state. For example: totals 0 show 100%, an
        /// appointment-loaded event of 20 gives 0/20 = 0%, and 5 items loaded gives 25%.
        /// </summary>
        private void RefreshItems()
        {
            ApptTotal = 0;
            EventTotal = 0;
            repoUtil.RefreshItems(calendar.ViewStart, calendar.ViewEnd, CurrentUser.Vender.Id);
        }

        /// <summary>
        /// Public entry for refreshing a single event. Like the push handler, it does the fetch on
        /// a thread-pool task.
        /// </summary>
        public void RefreshItem(String evntId)
        {
            Task.Factory.StartNew(() => repoUtil.RefreshEvent(evntId));
        }

        /// <summary>
        /// Maps a slot length in minutes to the calendar's time scale. Only the ten listed values
        /// are recognised; for example, 45 falls back to FifteenMinutes.
        /// </summary>
        private Quavovik.MyCalendar.Util.CalendarTimeScale TimeToScale(int time)
        {
            if (time == 5) { return Quavovik.MyCalendar.Util.CalendarTimeScale.FiveMinutes; }
            if (time == 10) { return Quavovik.MyCalendar.Util.CalendarTimeScale.TenMinutes; }
            if (time == 15) { return Quavovik.MyCalendar.Util.CalendarTimeScale.FifteenMinutes; }
            if (time == 30) { return Quavovik.MyCalendar.Util.CalendarTimeScale.ThirtyMinutes; }
            if (time == 60) { return Quavovik.MyCalendar.Util.CalendarTimeScale.SixtyMinutes; }
            if (time == 120) { return Quavovik.MyCalendar.Util.CalendarTimeScale.TwoHours; }
            if (time == 240) { return Quavovik.MyCalendar.Util.CalendarTimeScale.FourHours; }
            if (time == 360) { return Quavovik.MyCalendar.Util.CalendarTimeScale.SixHours; }
            if (time == 720) { return Quavovik.MyCalendar.Util.CalendarTimeScale.TwelveHours; }
            if (time == 1440) { return Quavovik.MyCalendar.Util.CalendarTimeScale.TwentyFourHours; }
            return Quavovik.MyCalendar.Util.CalendarTimeScale.FifteenMinutes;
        }

        /// <summary>
        /// View-bound handler. The timeslot comes from the routed event's OriginalSource, and the
        /// permission check runs before it is read.
        /// </summary>
        public void OnAddAppointment(RoutedEventArgs e)
        {
            if (!HasPermission(Permission.ACCESS_SCHEDULE))
            {
                PopUpUtil.AccessDeny(Permission.ACCESS_SCHEDULE);
                return;
            }
            CalendarTimeslotItem item = e.OriginalSource as CalendarTimeslotItem;
            if (item != null)
            {
                CreateNewAppt(item);
            }
        }

        /// <summary>
        /// The new appointment takes its resource from the slot's column and its vender from the
        /// slot's location, with the slot's start and end times. Nothing is saved here; the DTO
        /// only goes to the editor.
        /// </summary>
        private void CreateNewAppt(CalendarTimeslotItem item)
        {
            ApptDto appt = new ApptDto();
            appt.ResourceId = item.ColumnId;
            appt.VenderId = item.LocationId;
            appt.StartTime = item.StartTime;
            appt.EndTime = item.EndTime;
            AppContext.Instance.appViewModel.OpenApptEditor(appt, true, 0);
        }

        /// <summary>
        /// The new event's attendees are set to the slot's column id. The display text is the
        /// column's Display in quotes, looked up by id and left unset if the lookup fails.
        /// </summary>
        private void CreateNewEvent(CalendarTimeslotItem item)
        {
            WaitCursor.Show();
            MyEvent evnt = new MyEvent();
            evnt.StartFrom = item.StartTime;
            evnt.EndAt = item.EndTime;
            evnt.Attendees = item.ColumnId;
            evnt.LocationId = item.LocationId;
            ColumnEventResult res = new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.Find) { Id = item.ColumnId }) as ColumnEventResult;
            if (res.Success)
            {
                evnt.AttendeesDisplay = "\"" + res.Dto.Display + "\"";
            }
            OpenEventEditor(evnt, true);
        }

        /// <summary>
        /// Opens the event editor as a modal dialog centred on the screen. LoadData runs before
        /// CurrentEvent and IsCreating are set on the model.
        /// </summary>
        private void OpenEventEditor(MyEvent evnt, bool isCreating)
        {
            if (evnt == null)
            {
                PopUpUtil.Error(SchedulerResource.Msg_Event_Not_Found);
            }
            // The ExpandoObject carries window settings that the window manager applies by
            // property name.
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            MyEventEditViewModel modelItem = new MyEventEditViewModel();
            modelItem.LoadData();
            modelItem.CurrentEvent = evnt;
            modelItem.IsCreating = isCreating;
            AppContext.Instance.windowManager.ShowDialog(modelItem, null, settings);
        }

        /// <summary>
        /// Opens the calendar item the user activated and logs how many milliseconds the fetch and
        /// editor opening took. The item is read from the content of the CalendarAppointmentItem
        /// that raised the event.
        /// </summary>
        public void OnOpenAppointment(RoutedEventArgs e)
        {
            DateTime start = DateTime.Now;
            Appointment apptItem = (e.OriginalSource as CalendarAppointmentItem).Content as Appointment;
            if ("EVENT".Equals(apptItem.ItemType))
            {
                OpenEvent(apptItem);
            }
            else
            {
                OpenAppt(apptItem);
            }
            DateTime end = DateTime.Now;
            TimeSpan span = end.Subtract(start);
            AppUtil.Log(LogLevel.VERBOSE, "OpenAppt take " + span.TotalMilliseconds.ToString(), "OpenAppt");
        }

        /// <summary>
        /// Loads the full appointment DTO by id before opening the editor, so the editor works on
        /// backend data rather than the calendar's copy. A failed lookup shows the backend message
        /// and stops.
        /// </summary>
        public void OpenAppt(Appointment apptItem)
        {
            WaitCursor.Show();
            ApptEventResult res = new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.FindDto) { Id = apptItem.Id }) as ApptEventResult;
            if (!res.Success)
            {
                PopUpUtil.Error(res.Msg);
                return;
            }
            ApptDto dto = res.Dto;

            AppContext.Instance.appViewModel.OpenApptEditor(dto, false, 0);
        }

        /// <summary>
        /// Fetches the event by id. A failed call and a successful call with no item are reported
        /// with different messages.
        /// </summary>
        public void OpenEvent(Appointment apptItem)
        {
            WaitCursor.Show();
            MyEventEventResult res = new EventDispatcher().Dispatch(new MyEventEvent(MyEventEvent.FindEventById) { EventId = apptItem.Id }) as MyEventEventResult;

            if (!res.Success)
            {
                PopUpUtil.Error(res.Msg);
                return;
            }
            if (res.Item == null)
            {
                PopUpUtil.Error(SchedulerResource.C_ItemNotFound);
                return;
            }
            OpenEventEditor(res.Item, false);
        }


        /// <summary>
        /// Needs the billing permission. The appointment must already have an invoice; otherwise an
        /// error is shown and the editor is not opened. The editor is opened with 1 here, where the
        /// other calls in this class pass 0.
        /// </summary>
        public void OpenInvoice(Appointment apptItem)
        {
            if (!HasPermission(Permission.ACCESS_BILL))
            {
                PopUpUtil.AccessDeny(Permission.ACCESS_BILL);
                return;
            }

            WaitCursor.Show();
            // The calendar item's Data is cast straight to ApptItem, so this method expects an
            // item created from an appointment DTO.
            ApptItem item = (ApptItem)apptItem.Data;

            ReaderEventResult invRes = new EventDispatcher().Dispatch(new ReaderEvent(ReaderEvent.FindInvoiceByAppt) { ApptId = item.Id }) as ReaderEventResult;
            if (!invRes.Success)
            {
                PopUpUtil.Error(invRes.Msg);
                return;
            }
            if (invRes.Invoice.Invoice == null)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_Invoice_FindInvoice);
                return;
            }

            ReaderEventResult res = new EventDispatcher().Dispatch(new ReaderEvent(ReaderEvent.FindApptDto) { ApptId = item.Id }) as ReaderEventResult;
            AppContext.Instance.appViewModel.OpenApptEditor(res.Appt, false, 1);
        }

        /// <summary>
        /// The invoice id comes from the item, or from its InvoiceInfo when the item's own id is
        /// empty. The server's invoice view is then opened with the current connection token and
        /// that id as query parameters.
        /// </summary>
        public void PrintPdfInvoice(Appointment apptItem)
        {
            WaitCursor.Show();
            ApptItem item = (ApptItem)apptItem.Data;
            String invoiceId = item.InvoiceId;
            if (String.IsNullOrEmpty(invoiceId) && item.InvoiceInfo != null)
            {
                invoiceId = item.InvoiceInfo.InvoiceId;
            }

            String msg = AppUtil.OpenUrl(AppContext.Instance.connProxy.ServerUrl + "/invoice/view?token=" + AppContext.Instance.connProxy.Token + "&id=" + invoiceId);
            // OpenUrl returns null on success and a message otherwise; the message is shown as
            // information.
            if (msg != null)
            {
                PopUpUtil.Info(msg);
            }
        }

        /// <summary>
        /// Writes the appointment (customer, service, staff, time, status, fee) as a one-page PDF
        /// and opens it; used by the calendar's and the search result's print menus.
        /// </summary>
        public void PrintPdfAppt(Appointment apptItem)
        {
            WaitCursor.Show();
            // Loads the combined appointment record, which supplies the client, primary resource
            // and status text for the document. Both a failed call and a missing record stop
            // before any PDF is made.
            ReaderEventResult res = new EventDispatcher().Dispatch(new ReaderEvent(ReaderEvent.GetApptComplex) { Id = apptItem.Id }) as ReaderEventResult;
            if (!res.Success)
            {
                PopUpUtil.Error(res.Msg);
                return;
            }
            if (res.ApptComplexItem == null)
            {
                PopUpUtil.Error(SchedulerResource.C_ItemNotFound);
                return;
            }
            ApptComplex appt = res.ApptComplexItem;
            var pdf = new SimplyMsgPdf();
            pdf.FileName = "appt_";
            pdf.Title = SchedulerResource.C_Appointment + "  " + appt.ApptWithNo;
            // One field per line, joined with CRLF, in the order customer, service, provider, time
            // range, status and fee formatted as currency.
            pdf.Msg = SchedulerResource.C_Customer + ": " + appt.Client.NameAndNo
                + "\r\n" + SchedulerResource.C_Service + ": " + appt.Appt.ServiceName
                + "\r\n" + SchedulerResource.C_ProvidedBy + ": " + appt.PriResource.Name
                + "\r\n" + SchedulerResource.C_Time + ": " + appt.Appt.StartTime + " ~ " + appt.Appt.EndTime
                + "\r\n" + SchedulerResource.C_Status + ": " + appt.StatusStr
                + "\r\n" + SchedulerResource.C_Fee + ": " + StrUtil.ToCurrency(appt.Appt.Fee);
            FileUtil.OpenPdfUsingSystem(pdf.ToPdf());
        }

        public void OnEnterAppointment(RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Context-menu handler. The menu's PlacementTarget is the element that was right-clicked,
        /// taken here as a timeslot, and a new appointment is opened for it.
        /// </summary>
        public void OnNewAppt(RoutedEventArgs e)
        {
            WaitCursor.Show();
            MenuItem mi = e.OriginalSource as MenuItem;
            if (mi != null)
            {
                ContextMenu cm = mi.Parent as ContextMenu;
                if (cm.PlacementTarget != null)
                {
                    CreateNewAppt(cm.PlacementTarget as CalendarTimeslotItem);
                }
            }
        }

        /// <summary>
        /// Does the same as OnNewAppt: it opens a new-appointment editor for the right-clicked
        /// timeslot.
        /// </summary>
        public void OnOpenAppt(RoutedEventArgs e)
        {
            WaitCursor.Show();
            MenuItem mi = e.OriginalSource as MenuItem;
            if (mi != null)
            {
                ContextMenu cm = mi.Parent as ContextMenu;
                if (cm.PlacementTarget != null)
                {
                    CreateNewAppt(cm.PlacementTarget as CalendarTimeslotItem);
                }
            }
        }

        /// <summary>
        /// Pastes into the right-clicked slot. A cut moves the source appointment there, keeping
        /// its id. A copy saves a duplicate with a new id, NEW status and ApptNo 0, and carries
        /// over the first comment. Both keep the original duration and notify the appointment
        /// channel after a successful save.
        /// </summary>
        public void OnPasteAppt(RoutedEventArgs e)
        {
            WaitCursor.Show();
            MenuItem pasteMi = e.OriginalSource as MenuItem;
            if (pasteMi != null)
            {
                ContextMenu cm = pasteMi.Parent as ContextMenu;
                if (cm.PlacementTarget != null)
                {
                    CalendarTimeslotItem item = cm.PlacementTarget as CalendarTimeslotItem;
                    // The copy id wins when both are set. When both are empty, nothing happens.
                    String copyId = AppContext.Instance.CopyApptId == null ? AppContext.Instance.CutApptId : AppContext.Instance.CopyApptId;
                    if (String.IsNullOrEmpty(copyId)) { return; }
                    ApptEventResult orgiAppt = new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.FindDto) { Id = copyId }) as ApptEventResult;
                    if (!orgiAppt.Success)
                    {
                        PopUpUtil.Error(orgiAppt.Msg);
                        return;
                    }
                    ApptDto dto = orgiAppt.Dto;
                    MyCommentDto myCommentDto = null;

                    if (!String.IsNullOrEmpty(AppContext.Instance.CutApptId))
                    {

                        // The treatment lookup uses the source appointment's id. A failed lookup
                        // only shows an error; the merge still runs and passes null procedure and
                        // prescription ids when no treatment came back.
                        TreatmentEventResult trealResult = new EventDispatcher().Dispatch(new TreatmentEvent(TreatmentEvent.GetByApptId) { ApptId = dto.Id }) as TreatmentEventResult;
                        if (!trealResult.Success)
                        {
                            PopUpUtil.Error(trealResult.Msg);
                        }
                        dto.ResourceId = item.ColumnId;
                        dto.SecResourceId = dto.SecResourceId;
                        // Keeps the duration. For example, 09:00–09:45 pasted into a 14:00 slot
                        // becomes 14:00–14:45.
                        TimeSpan span = dto.EndTime - dto.StartTime;
                        dto.StartTime = item.StartTime;
                        dto.EndTime = dto.StartTime.Add(span);

                        // Conflicts are ignored up front only for coop venders. For others, a
                        // reported conflict asks the user, and a yes saves again with
                        // IgnoreConflict set to true.
                        ApptEventResult result = new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.Merge) { ProcId = trealResult.treatment == null ? null : trealResult.treatment.ProcId, PrescId = trealResult.treatment == null ? null : trealResult.treatment.PrescId, Appt = dto, IgnoreConflict = CurrentUser.Vender.IsCoop }) as ApptEventResult;
                        if (!result.Success)
                        {
                            PopUpUtil.Error(result.Msg);
                        }
                        else if (result.FoundApptConflict)
                        {
                            if (PopUpUtil.YesOrNo("预约或工作时间冲突: " + result.Msg + "\r\n要继续保存吗?"))
                            {
                                ApptEventResult result2 = new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.Merge) { ProcId = trealResult.treatment == null ? null : trealResult.treatment.ProcId, PrescId = trealResult.treatment == null ? null : trealResult.treatment.PrescId, Appt = dto, IgnoreConflict = true }) as ApptEventResult;
                                if (!result2.Success)
                                {
                                    PopUpUtil.Error(result2.Msg);
                                    return;
                                }

                                // The notification makes every registered client, this tab
                                // included through apptChangeHandler, reload the moved
                                // appointment.
                                AppContext.Instance.sigRClient.SendNotify(SigRClient.CHANNEL_APPT, dto.Id);
                                return;
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            AppContext.Instance.sigRClient.SendNotify(SigRClient.CHANNEL_APPT, dto.Id);
                        }
                    }

                    if (!String.IsNullOrEmpty(AppContext.Instance.CopyApptId))
                    {
                        TreatmentEventResult trealResult = new EventDispatcher().Dispatch(new TreatmentEvent(TreatmentEvent.GetByApptId) { ApptId = dto.Id }) as TreatmentEventResult;
                        if (!trealResult.Success)
                        {
                            PopUpUtil.Error(trealResult.Msg);
                        }
                        // The comment lookup runs while dto.Id is still the source id. Only the
                        // first comment's message is kept, and it is attached to the copy after
                        // the copy is saved.
                        MyCommentEventResult myComment = new EventDispatcher().Dispatch(new MyCommentEvent(MyCommentEvent.GetByItemId) { ItemId = dto.Id }) as MyCommentEventResult;
                        if (orgiAppt.Success && myComment.myComments != null && myComment.myComments.Count > 0)
                        {
                            myCommentDto = new MyCommentDto();
                            myCommentDto.Msg = myComment.myComments[0].Msg;
                        }

                        dto.ResourceId = item.ColumnId;
                        dto.SecResourceId = dto.SecResourceId;
                        TimeSpan span = dto.EndTime - dto.StartTime;
                        dto.StartTime = item.StartTime;
                        dto.EndTime = dto.StartTime.Add(span);
                        // A fresh id turns the merge into a new appointment. It must be assigned
                        // after the treatment and comment lookups above, which need the source id.
                        dto.Id = ShortGuid.NewGuid();
                        dto.Status = ApptStatus.NEW;
                        dto.ApptNo = 0;

                        ApptEventResult result = new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.Merge) { ProcId = trealResult.treatment == null ? null : trealResult.treatment.ProcId, PrescId = trealResult.treatment == null ? null : trealResult.treatment.PrescId, Appt = dto, IgnoreConflict = CurrentUser.Vender.IsCoop }) as ApptEventResult;
                        if (!result.Success)
                        {
                            PopUpUtil.Error(result.Msg);
                        }
                        else if (result.FoundApptConflict)
                        {
                            if (PopUpUtil.YesOrNo("预约或工作时间冲突: " + result.Msg + "\r\n要继续保存吗?"))
                            {
                                ApptEventResult result2 = new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.Merge) { ProcId = trealResult.treatment == null ? null : trealResult.treatment.ProcId, PrescId = trealResult.treatment == null ? null : trealResult.treatment.PrescId, Appt = dto, IgnoreConflict = true }) as ApptEventResult;
                                if (!result2.Success)
                                {
                                    PopUpUtil.Error(result2.Msg);
                                    return;
                                }
                                if (myCommentDto != null)
                                {
                                    myCommentDto.ItemId = dto.Id;
                                    MyCommentEvent addMyCommentEvent = new MyCommentEvent(MyCommentEvent.Merge) { myComment = myCommentDto };
                                    new EventDispatcher().Dispatch(addMyCommentEvent);
                                }
                                AppContext.Instance.sigRClient.SendNotify(SigRClient.CHANNEL_APPT, dto.Id);
                                return;
                            }
                            else
                            {
                                return;
                            }
                        }
                        else
                        {
                            if (myCommentDto != null)
                            {
                                myCommentDto.ItemId = dto.Id;
                                MyCommentEvent addMyCommentEvent = new MyCommentEvent(MyCommentEvent.Merge) { myComment = myCommentDto };
                                new EventDispatcher().Dispatch(addMyCommentEvent);
                            }
                            AppContext.Instance.sigRClient.SendNotify(SigRClient.CHANNEL_APPT, dto.Id);
                        }
                    }
                }
                // The copy and cut ids are cleared only when the method reaches this point. Any
                // earlier return inside the paste leaves them set.
                AppContext.Instance.CopyApptId = null;
                AppContext.Instance.CutApptId = null;
            }
        }

        /// <summary>
        /// Creates an event in the right-clicked timeslot. The attendee is looked up by column,
        /// then the modal event editor opens.
        /// </summary>
        public void OnNewEvent(RoutedEventArgs e)
        {
            WaitCursor.Show();
            MenuItem mi = e.OriginalSource as MenuItem;
            if (mi != null)
            {
                ContextMenu cm = mi.Parent as ContextMenu;
                if (cm.PlacementTarget != null)
                {
                    CreateNewEvent(cm.PlacementTarget as CalendarTimeslotItem);
                }
            }
        }

        /// <summary>
        /// Here the PlacementTarget is a ColumnHeader. The report covers the selected day only, for
        /// that column at the current vender, and is opened as a PDF. selectedDate.Value throws
        /// when no date is selected.
        /// </summary>
        public void OnDailyResourceAppt(RoutedEventArgs e)
        {
            WaitCursor.Show();
            MenuItem mi = e.OriginalSource as MenuItem;
            if (mi != null)
            {
                ContextMenu cm = mi.Parent as ContextMenu;
                if (cm.PlacementTarget != null)
                {
                    WaitCursor.Show();
                    DailyColumnAppt report = new DailyColumnAppt();
                    report.ReportDate = this.selectedDate.Value;
                    ApptEventResult appts = new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.FindItems)
                    {
                        StartDate = report.ReportDate,
                        EndDate = report.ReportDate,
                        ColumnId = (cm.PlacementTarget as ColumnHeader).Id,
                        LocationId = CurrentUser.Vender.Id
                    }) as ApptEventResult;
                    if (!appts.Success)
                    {
                        PopUpUtil.Error(appts.Msg);
                        return;
                    }

                    report.Appts = appts.Items;
                    FileUtil.OpenPdfUsingSystem(report.ToPdf());
                }
            }
        }

        /// <summary>
        /// Each patient action resolves the appointment to its client id through the combined
        /// record, then hands that id to the main view model. A failed lookup shows the backend
        /// message.
        /// </summary>
        public void OpenPatientBasicInfo(Appointment apptItem)
        {
            WaitCursor.Show();
            ReaderEventResult rer = new EventDispatcher().Dispatch(new ReaderEvent(ReaderEvent.GetApptComplex) { Id = apptItem.Id }) as ReaderEventResult;
            if (!rer.Success)
            {
                PopUpUtil.Error(rer.Msg);
                return;
            }
            AppContext.Instance.appViewModel.OpenPatientBasicInfo(rer.ApptComplexItem.Appt.ClientId);
        }

        public void OpenPatientHistory(Appointment apptItem)
        {
            WaitCursor.Show();
            ReaderEventResult rer = new EventDispatcher().Dispatch(new ReaderEvent(ReaderEvent.GetApptComplex) { Id = apptItem.Id }) as ReaderEventResult;
            if (!rer.Success)
            {
                PopUpUtil.Error(rer.Msg);
                return;
            }
            AppContext.Instance.appViewModel.OpenPatientHistory(rer.ApptComplexItem.Appt.ClientId);
        }

        public void OpenPatientAppts(Appointment apptItem)
        {
            WaitCursor.Show();
            ReaderEventResult rer = new EventDispatcher().Dispatch(new ReaderEvent(ReaderEvent.GetApptComplex) { Id = apptItem.Id }) as ReaderEventResult;
            if (!rer.Success)
            {
                PopUpUtil.Error(rer.Msg);
                return;
            }
            AppContext.Instance.appViewModel.OpenPatientAppts(rer.ApptComplexItem.Appt.ClientId);
        }

        public void OpenPatientInStoreItems(Appointment apptItem)
        {
            WaitCursor.Show();
            ReaderEventResult rer = new EventDispatcher().Dispatch(new ReaderEvent(ReaderEvent.GetApptComplex) { Id = apptItem.Id }) as ReaderEventResult;
            if (!rer.Success)
            {
                PopUpUtil.Error(rer.Msg);
                return;
            }
            AppContext.Instance.appViewModel.OpenPatientInStoreItems(rer.ApptComplexItem.Appt.ClientId);
        }

        public void OpenPatientEDoc(Appointment apptItem)
        {
            WaitCursor.Show();
            ReaderEventResult rer = new EventDispatcher().Dispatch(new ReaderEvent(ReaderEvent.GetApptComplex) { Id = apptItem.Id }) as ReaderEventResult;
            if (!rer.Success)
            {
                PopUpUtil.Error(rer.Msg);
                return;
            }
            AppContext.Instance.appViewModel.OpenPatientEDoc(rer.ApptComplexItem.Appt.ClientId);
        }

        /// <summary>
        /// Entry point after the view is attached. The calendar must be cached before GotoToday,
        /// because the SelectedDate setter writes to it. The search lists are filled before the
        /// first load.
        /// </summary>
        public void LoadData()
        {
            if (calendar == null)
            {
                calendar = (GetView() as SchedulerTabView).calendar;
            }
            PrepareSearch();
            // The tab opens on today.
            GotoToday();
        }

        /// <summary>
        /// Lazily loads today's in-process appointments once for the life of this model, unless the
        /// waiting list is disabled. A failed call returns null and leaves the loaded flag unset,
        /// so the next read tries again. The panel header is updated with the count on every read.
        /// </summary>
        public BindableCollection<Quavovik.MyCalendar.Common.Appointment> ProcessAppts
        {
            get
            {
                if (!AppContext.Instance.otherCfg.DisableWaitingList && !loadProcessAppts)
                {
                    // The range runs from today's midnight to tomorrow's midnight.
                    ApptEventResult res = new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.FindItemsInProcess)
                    {
                        StartDate = DateTime.Now.Date,
                        EndDate = DateTime.Now.Date.AddDays(1),
                        LocationId = CurrentUser.Vender.Id
                    }) as ApptEventResult;

                    if (!res.Success)
                    {
                        return null;
                    }
                    foreach (ApptItem dto in res.Items)
                    {
                        _processAppts.Add(ObjUtil.DtoToAppt(dto));
                    }
                    loadProcessAppts = true;
                }
                ThisView.layoutProcessing.Header = String.Format(SchedulerResource.Title_Queue, _processAppts.Count);
                return _processAppts;
            }
        }

        /// <summary>
        /// Null is ignored; any other value is opened as an appointment, never as an event.
        /// </summary>
        public void OpenProcessingAppt(Appointment appt)
        {
            if (appt == null) { return; }
            OpenAppt(appt);
        }

        bool loadProcessAppts = false;
        Caliburn.Micro.BindableCollection<Quavovik.MyCalendar.Common.Appointment> _processAppts = new Caliburn.Micro.BindableCollection<Quavovik.MyCalendar.Common.Appointment>();

        /// <summary>
        /// Builds a plain or closable tab for a model and view and binds them with Caliburn's
        /// ViewModelBinder. The tab is added to the given control and optionally focused. Models
        /// that implement TabModelIntf receive the tab so they can set its title later.
        /// </summary>
        private TabItem _addNewTab(TabControl tabControl, Screen model, UserControl view, bool isClosable, bool autoFocus, bool useScroll = true)
        {
            TabItem tabItem = new TabItem();
            if (isClosable)
            {
                tabItem = new ClosableTab();
            }

            if (isClosable)
            {
                (tabItem as ClosableTab).Title = model.DisplayName;
            }
            else
            {
                tabItem.Header = model.DisplayName;
            }
            if (model is TabModelIntf)
            {
                (model as TabModelIntf).SetTabItem(tabItem);
            }
            ViewModelBinder.Bind(model, view, null);
            tabItem.Content = view;
            tabControl.Items.Add(tabItem);
            if (autoFocus)
            {
                tabItem.Focus();
            }
            return tabItem;
        }


        public event EventHandler<EventArgs> ModelChangeEventHandler;
        public event EventHandler<EventArgs> InfoChangeEventHandler;
        public event EventHandler<EventArgs> GoNextEventHandler;
        public event EventHandler<EventArgs> GoPreviousEventHandler;

        private DateTime? _startDate;
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                NotifyOfPropertyChange(() => StartDate);
            }
        }

        private DateTime? _endDate;

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                NotifyOfPropertyChange(() => EndDate);
            }
        }

        /// <summary>
        /// At least one criterion is required. The placeholder resource and service have empty ids
        /// and count as not chosen. Results go into a new closable, focused tab inside
        /// schedulrHolder, with this model set as its parent.
        /// </summary>
        public void doSearchAppt()
        {
            if (String.IsNullOrEmpty(CustName) && String.IsNullOrEmpty(CustTelEmail) && String.IsNullOrEmpty(SelectedSearchApptResource.Id) && String.IsNullOrEmpty(SelectedSearchApptService.Id) && !StartDate.HasValue && !EndDate.HasValue)
            {
                PopUpUtil.Info(SchedulerResource.Msg_Select_Search_Criteria);
                return;
            }

            WaitCursor.Show();
            ApptEventResult res = new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.FindItems) { CustName = CustName, StartDate = StartDate, EndDate = EndDate, CustTelEmail = CustTelEmail, LocationId = CurrentUser.Vender.Id, ServiceId = SelectedSearchApptService.Id, ColumnId = SelectedSearchApptResource.Id, IncludeSecResource = true }) as ApptEventResult;
            if (!res.Success)
            {
                PopUpUtil.Error(res.Msg);
                return;
            }
            // An empty result shows a notice instead of opening an empty tab.
            if (res.Items == null || res.Items.Length == 0)
            {
                PopUpUtil.Info(AppResource.SchedulerResource.C_NoData);
                return;
            }

            List<Appointment> items = new List<Appointment>();
            foreach (ApptItem dto in res.Items)
            {
                items.Add(ObjUtil.DtoToAppt(dto));
            }
            ApptSearchResultTabViewModel modelTab = new ApptSearchResultTabViewModel();
            modelTab.ModelParent = this;
            ApptSearchResultTabView viewTab = new ApptSearchResultTabView();
            modelTab.Items = items;
            _addNewTab(ThisView.schedulrHolder, modelTab, viewTab, true, true);
        }

        /// <summary>
        /// Restores the search to the placeholder items at index 0 and clears the text and date
        /// criteria.
        /// </summary>
        public void clearSearchAppt()
        {
            StartDate = null;
            EndDate = null;
            CustName = null;
            CustTelEmail = null;
            SelectedSearchApptResource = _searchApptResources[0];
            SelectedSearchApptService = _searchApptServices[0];
        }

        private TabItem tabItem;

        /// <summary>
        /// Called by whoever creates the tab. The stored tab is what the SelectedDate setter
        /// retitles on each date change.
        /// </summary>
        public void SetTabItem(TabItem tab)
        {
            tabItem = tab;
            if (tabItem != null)
            {
                if (tabItem is ClosableTab)
                {
                    (tabItem as ClosableTab).Title = DisplayName;
                }
                else
                {
                    tabItem.Header = DisplayName;
                }
            }
        }

        #region Data Progress

        private int _apptTotal = 0;
        /// <summary>
        /// Write-only counter of expected appointments. Setting it to zero also zeroes the loaded
        /// count, which is how RefreshItems restarts progress.
        /// </summary>
        private int ApptTotal
        {
            set
            {
                _apptTotal = value;
                if (_apptTotal == 0)
                {
                    ApptLoaded = 0;
                }
                NotifyOfPropertyChange(() => ApptItemsProgress);
                NotifyOfPropertyChange(() => ProgressCount);
                AppUtil.Log(LogLevel.VERBOSE, "ApptTotal: " + _apptTotal.ToString(), "SchedulerModel");
            }
        }
        private int _apptLoaded = 0;
        /// <summary>
        /// If loaded passes the total, the total is raised to match, so the percentage does not go
        /// over 100 on that account.
        /// </summary>
        private int ApptLoaded
        {
            set
            {
                _apptLoaded = value;
                if (_apptLoaded > _apptTotal)
                {
                    _apptTotal = _apptLoaded;
                }
                AppUtil.Log(LogLevel.VERBOSE, "ApptLoaded: " + _apptLoaded.ToString(), "SchedulerModel");
                NotifyOfPropertyChange(() => ApptItemsProgress);
                NotifyOfPropertyChange(() => ProgressCount);
            }
        }

        private int _eventTotal = 0;
        /// <summary>
        /// Write-only counter of expected events. Zero resets the event loaded count, the same way
        /// ApptTotal does.
        /// </summary>
        private int EventTotal
        {
            set
            {
                _eventTotal = value;
                if (_eventTotal == 0)
                {
                    EventLoaded = 0;
                }
                NotifyOfPropertyChange(() => ApptItemsProgress);
                NotifyOfPropertyChange(() => ProgressCount);
                AppUtil.Log(LogLevel.VERBOSE, "EventTotal: " + _eventTotal.ToString(), "SchedulerModel");
            }
        }
        private int _eventLoaded = 0;
        /// <summary>
        /// Mirrors ApptLoaded for events and raises the event total when it is passed.
        /// </summary>
        private int EventLoaded
        {
            set
            {
                _eventLoaded = value;
                if (_eventLoaded > _eventTotal)
                {
                    _eventTotal = _eventLoaded;
                }
                AppUtil.Log(LogLevel.VERBOSE, "EventLoaded: " + _eventLoaded.ToString(), "SchedulerModel");
                NotifyOfPropertyChange(() => ApptItemsProgress);
                NotifyOfPropertyChange(() => ProgressCount);
            }
        }

        /// <summary>
        /// The progress percentage followed by a percent sign.
        /// </summary>
        public String ProgressCount
        {
            get
            {
                return ApptItemsProgress.ToString() + "%";
            }
        }

        /// <summary>
        /// Loaded over expected for appointments and events combined, clamped to 0–100. With no
        /// expected items it reads 100. The division is integer, so 1 loaded out of 3 gives 100 / 3
        /// = 33, and Math.Ceiling keeps it at 33.
        /// </summary>
        public double ApptItemsProgress
        {
            get
            {
                double d = _apptTotal + _eventTotal == 0 ? 100 : (_apptLoaded + _eventLoaded) * 100 / (_apptTotal + _eventTotal);
                if (d > 100)
                {
                    d = 100;
                }
                if (d < 0)
                {
                    d = 0;
                }
                return Math.Ceiling(d);
            }
        }

        #endregion

    }
}
