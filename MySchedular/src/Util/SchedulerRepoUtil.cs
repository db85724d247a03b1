using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Media;
using AppEvent.Event;
using AppEvent.Result;
using Common.Util;
using Dto;
using LocalService;
using Quavovik.MyCalendar.Common;

namespace MySchedular.Util
{
    /// <summary>
    /// Loads one scheduler view, start to end of the signed-in user's store, into Repo: its
    /// columns, then its appointments and company events. Items come in on worker threads one by
    /// one; ApptLoadedEventHandler and EvntLoadedEventHandler tell how many appointments and
    /// events were found, ItemLoadedEventHandler each one loaded.
    /// </summary>
    public class SchedulerRepoUtil
    {
        private DateTime cStart;
        private DateTime cEnd;
        private string venderId;
        // Each RefreshItems is one load; an older load still running stops adding.
        private volatile int load;
        private bool itemsLoaded;
        private bool columnsReloaded;

        public event EventHandler<int> ApptLoadedEventHandler;
        public event EventHandler<int> EvntLoadedEventHandler;
        public event EventHandler<int> ItemLoadedEventHandler;

        public SchedulerRepoUtil(DateTime start, DateTime end, AccountDto user)
        {
            cStart = start;
            cEnd = end;
            venderId = user.Vender.Id;
            Repo = new SchedulerRepo();
            Repo.ColumnsShown += Repo_ColumnsShown;
        }

        public SchedulerRepo Repo { get; private set; }

        /// <summary>
        /// Loads the store's staff who take appointments, each with its working hours in the view;
        /// those with none are left out unless all columns are shown (local setting).
        /// </summary>
        public void RefreshColumns()
        {
            ColumnEventResult used = new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.FindUsingAppt) { VenderId = venderId }) as ColumnEventResult;
            if (!used.Success)
            {
                PopUpUtil.Error(used.Msg);
                return;
            }
            IList<ResourceInfoDto> dtos = new List<ResourceInfoDto>();
            if (used.ResourceDic != null && used.ResourceDic.Count > 0)
            {
                ColumnEventResult res = new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.FindItemsByIds) { ItemIds = String.Join(",", used.ResourceDic.Keys) }) as ColumnEventResult;
                if (!res.Success)
                {
                    PopUpUtil.Error(res.Msg);
                    return;
                }
                dtos = res.Dtos;
            }
            bool showAll = new LocalAppMainService().getShowAllColumns();
            List<Column> columns = new List<Column>();
            foreach (ResourceInfoDto dto in dtos)
            {
                if (dto.WorkShift == null)
                {
                    dto.WorkShift = ShiftsInView(dto);
                }
                Column column = ObjUtil.ResoruceToColumn(venderId, dto);
                if (showAll || column.WorkingHours.Count > 0)
                {
                    columns.Add(column);
                }
            }
            // The items follow with RefreshItems, so the columns this shows need no load of their
            // own.
            columnsReloaded = true;
            Repo.SetColumns(columns);
        }

        /// <summary>
        /// The staff member's weekly working hours on each day the view touches, as the spans of
        /// those days that fall in the view. An end at or before the start is on the next day.
        /// </summary>
        private List<WorkSpan> ShiftsInView(ResourceInfoDto dto)
        {
            List<WorkSpan> spans = new List<WorkSpan>();
            for (DateTime day = cStart.Date; day < cEnd; day = day.AddDays(1))
            {
                foreach (TimeSpanInfoDto wh in dto.getWorkingHoursByDate(day))
                {
                    DateTime from = day.AddHours(wh.StartHour).AddMinutes(wh.StartMinute);
                    DateTime to = day.AddHours(wh.EndHour).AddMinutes(wh.EndMinute);
                    if (to <= from) { to = to.AddDays(1); }
                    if (to > cStart && from < cEnd)
                    {
                        spans.Add(new WorkSpan { From = from, To = to });
                    }
                }
            }
            return spans;
        }

        /// <summary>
        /// Drops the loaded items and loads those of start to end of the store venderId. It
        /// returns at once; the items come in afterwards.
        /// </summary>
        public void RefreshItems(DateTime start, DateTime end, string venderId)
        {
            cStart = start;
            cEnd = end;
            this.venderId = venderId;
            int thisLoad = ++load;
            itemsLoaded = true;
            columnsReloaded = false;
            Repo.ClearItems();
            ApptRefresher refresher = NewRefresher();

            EventDispatcher.Instance.Dispatch(new ApptEvent(ApptEvent.FindItems) { StartDate = start, EndDate = end, LocationId = venderId }, (sender, result) =>
            {
                if (thisLoad != load) { return; }
                ApptEventResult res = result as ApptEventResult;
                if (!res.Success)
                {
                    AppUtil.Log(LogLevel.Error, "读取预约不成功: " + res.Msg, "SchedulerRepoUtil");
                    return;
                }
                ApptItem[] items = res.Items == null ? new ApptItem[0] : res.Items;
                Raise(ApptLoadedEventHandler, items.Length);
                Task.Factory.StartNew(() =>
                {
                    foreach (ApptItem item in items)
                    {
                        if (thisLoad != load) { return; }
                        Load(item.Id, () => refresher.Refresh(item));
                    }
                });
            });

            EventDispatcher.Instance.Dispatch(new MyEventEvent(MyEventEvent.FindEventsByDate) { StartDate = start, EndDate = end }, (sender, result) =>
            {
                if (thisLoad != load) { return; }
                MyEventEventResult res = result as MyEventEventResult;
                if (!res.Success)
                {
                    AppUtil.Log(LogLevel.Error, "读取事件不成功: " + res.Msg, "SchedulerRepoUtil");
                    return;
                }
                IList<MyEvent> evnts = res.Items == null ? new List<MyEvent>() : res.Items;
                Raise(EvntLoadedEventHandler, evnts.Count);
                Task.Factory.StartNew(() =>
                {
                    foreach (MyEvent evnt in evnts)
                    {
                        if (thisLoad != load) { return; }
                        Load(evnt.Id, () => AddEvent(evnt));
                    }
                });
            });
        }

        /// <summary>
        /// Reads the appointment again after a change notice: it is dropped, then added back in
        /// its columns if it still belongs to the view.
        /// </summary>
        public void RefreshAppt(string apptId)
        {
            Repo.RemoveItems(apptId);
            Load(apptId, () => NewRefresher().Refresh(apptId));
        }

        /// <summary>
        /// Reads the event again after a change notice: its items are dropped, then those of its
        /// occurrences in the view are added back (none when it was deleted).
        /// </summary>
        public void RefreshEvent(string evntId)
        {
            Repo.RemoveItems(evntId);
            Load(evntId, () =>
            {
                MyEventEventResult res = new EventDispatcher().Dispatch(new MyEventEvent(MyEventEvent.FindEventById) { EventId = evntId }) as MyEventEventResult;
                if (!res.Success)
                {
                    AppUtil.Log(LogLevel.Error, "读取事件不成功: " + res.Msg, "SchedulerRepoUtil-" + evntId);
                    return;
                }
                if (res.Item != null)
                {
                    AddEvent(res.Item);
                }
                else
                {
                    Raise(ItemLoadedEventHandler, 1);
                }
            });
        }

        /// <summary>
        /// A column shown by a new DisplayTitle has had no items loaded: the view loads again,
        /// unless new columns were just loaded and their items are about to follow.
        /// </summary>
        private void Repo_ColumnsShown(object sender, EventArgs e)
        {
            if (itemsLoaded && !columnsReloaded)
            {
                RefreshItems(cStart, cEnd, venderId);
            }
        }

        private ApptRefresher NewRefresher()
        {
            ApptRefresher refresher = new ApptRefresher(Repo, cStart, cEnd, venderId);
            refresher.ItemLoadedEventHandler += (sender, count) => Raise(ItemLoadedEventHandler, count);
            return refresher;
        }

        /// <summary>
        /// Adds an item of each occurrence of the event in the view, in each of its columns shown.
        /// </summary>
        private void AddEvent(MyEvent evnt)
        {
            MyEventEventResult res = new EventDispatcher().Dispatch(new MyEventEvent(MyEventEvent.ParseEvnt)
            {
                EvntId = evnt.Id,
                StartDate = cStart,
                EndDate = cEnd
            }) as MyEventEventResult;
            Raise(ItemLoadedEventHandler, 1);
            if (!res.Success)
            {
                AppUtil.Log(LogLevel.Error, "读取事件不成功: " + res.Msg, "SchedulerRepoUtil-" + evnt.Id);
                return;
            }
            if (res.Evnts == null) { return; }
            foreach (Dictionary<string, object> occurrence in res.Evnts)
            {
                Appointment appt = EventToAppt(evnt, occurrence);
                if (appt.EndTime <= cStart || appt.StartTime >= cEnd) { continue; }
                Repo.AddItem(appt.ColumnId, appt);
            }
        }

        /// <summary>
        /// An event occurrence as the calendar shows it: its subject and details on the colour of
        /// its kind.
        /// </summary>
        private static Appointment EventToAppt(MyEvent evnt, Dictionary<string, object> occurrence)
        {
            Appointment appt = new Appointment();
            appt.Id = Convert.ToString(occurrence["Id"]);
            appt.ItemType = "EVENT";
            appt.ColumnId = Convert.ToString(occurrence["ColumnId"]);
            appt.LocationId = evnt.LocationId;
            appt.StartTime = Convert.ToDateTime(occurrence["StartDate"]);
            appt.EndTime = Convert.ToDateTime(occurrence["EndDate"]);
            appt.Desc = occurrence["Subject"] + "\r\n" + occurrence["Detail"];
            appt.ListDesc = appt.Desc;
            appt.ToolTip = evnt.Display;
            // The colour is "#AARRGGBB"; one that is not gives white, as an event of no kind has.
            string bkColor = Convert.ToString(occurrence["BkColor"]);
            try
            {
                appt.BkColor = String.IsNullOrEmpty(bkColor) ? Colors.White : (Color)ColorConverter.ConvertFromString(bkColor);
            }
            catch (FormatException)
            {
                appt.BkColor = Colors.White;
            }
            appt.Data = evnt;
            appt.IsReadOnly = true;
            return appt;
        }

        /// <summary>
        /// One item's load on a worker: a fault is logged and the next item goes on.
        /// </summary>
        private static void Load(string id, Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                AppUtil.Log(LogLevel.Error, ex.Message, "SchedulerRepoUtil-" + id);
            }
        }

        private void Raise(EventHandler<int> handler, int count)
        {
            if (handler != null)
            {
                handler(this, count);
            }
        }
    }
}
