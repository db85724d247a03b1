using System;
using System.ComponentModel.Composition;
using System.Windows;
using AppResource;
using Caliburn.Micro;
using Common.Util;
using MySchedular.Util;
using MySchedular.Views;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using RemoteDto;
using TimeZoneConverter;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Creates or edits one work shift of a shift plan: who works, from when to when. The caller
    /// runs PrepareData, sets Item and IsCreating, shows the dialog, then reads Saved and takes
    /// the stored shift from UpdatedItem. Shift times are kept in UTC and shown in the account's
    /// time zone.
    /// </summary>
    [Export(typeof(WorkShiftEditViewModel))]
    public class WorkShiftEditViewModel : ManagedViewModel<WorkShiftEditView>
    {
        private string _displayName = SchedulerResource.Msg_Work_Hour_Work_Shift;
        public override string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        /// <summary>
        /// Set by the caller to choose between a Create and an Update request in DoSave.
        /// </summary>
        public bool IsCreating;
        /// <summary>
        /// True only once the server has stored the shift; UpdatedItem then holds its copy.
        /// </summary>
        public bool Saved;
        public WorkShiftDto UpdatedItem { get; set; }

        #region Data Members

        private WorkShiftDto _item;
        /// <summary>
        /// PrepareData has to run first, because the pickers are looked up in its lists. Setting
        /// the shift loads its plan, its employee and its location for display; a new shift with
        /// no location is put at the store worked in.
        /// </summary>
        public WorkShiftDto Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
                NotifyOfPropertyChange(() => Item);
                if (_item == null)
                {
                    return;
                }
                if (string.IsNullOrEmpty(_item.LocationId) && CurrentVender != null)
                {
                    _item.LocationId = CurrentVender.Id;
                }

                // Example: 01:30 UTC shows as 09:30 for an account in China Standard Time.
                DateTime start = AppContext.Instance.Account.FromUtc(_item.StartTime);
                DateTime end = AppContext.Instance.Account.FromUtc(_item.EndTime);
                StartDt = start.Date;
                SelectedStartHour = findTimeItemByMinute(StartHours, start.Hour * 60);
                SelectedStartMinute = findTimeItemByMinute(StartMinutes, start.Minute);
                EndDt = end.Date;
                SelectedEndHour = findTimeItemByMinute(EndHours, end.Hour * 60);
                SelectedEndMinute = findTimeItemByMinute(EndMinutes, end.Minute);

                Plan = null;
                if (!string.IsNullOrEmpty(_item.PlanId))
                {
                    ShiftPlanEventResult pr = (ShiftPlanEventResult)new EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.FindById) { ItemId = _item.PlanId });
                    if (pr.Success)
                    {
                        Plan = pr.Dto;
                    }
                }

                Employee = null;
                if (!string.IsNullOrEmpty(_item.ResourceId))
                {
                    ColumnEventResult cr = (ColumnEventResult)new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.Find) { Id = _item.ResourceId });
                    if (cr.Success)
                    {
                        Employee = cr.Dto;
                    }
                }

                LocationInfo = "";
                if (!string.IsNullOrEmpty(_item.LocationId))
                {
                    VenderCfgEventResult vr = (VenderCfgEventResult)new EventDispatcher().Dispatch(new VenderCfgEvent(VenderCfgEvent.GetItemById) { ItemId = _item.LocationId });
                    if (vr.Success && vr.Item != null)
                    {
                        LocationInfo = vr.Item.Name;
                    }
                }
            }
        }

        private ShiftPlanDto _plan;
        public ShiftPlanDto Plan
        {
            get { return _plan; }
            set
            {
                _plan = value;
                NotifyOfPropertyChange(() => Plan);
            }
        }

        private ResourceInfoDto _employee;
        public ResourceInfoDto Employee
        {
            get { return _employee; }
            set
            {
                _employee = value;
                NotifyOfPropertyChange(() => Employee);
            }
        }

        private string _locationInfo;
        public string LocationInfo
        {
            get { return _locationInfo; }
            set
            {
                _locationInfo = value;
                NotifyOfPropertyChange(() => LocationInfo);
            }
        }

        private DateTime? _startDt;
        public DateTime? StartDt
        {
            get { return _startDt; }
            set
            {
                _startDt = value;
                NotifyOfPropertyChange(() => StartDt);
            }
        }

        private DateTime? _endDt;
        public DateTime? EndDt
        {
            get { return _endDt; }
            set
            {
                _endDt = value;
                NotifyOfPropertyChange(() => EndDt);
            }
        }

        private BindableCollection<TimeItem> _startHours;
        public BindableCollection<TimeItem> StartHours
        {
            get { return _startHours; }
            set
            {
                _startHours = value;
                NotifyOfPropertyChange(() => StartHours);
            }
        }

        private TimeItem _selectedStartHour;
        public TimeItem SelectedStartHour
        {
            get { return _selectedStartHour; }
            set
            {
                _selectedStartHour = value;
                NotifyOfPropertyChange(() => SelectedStartHour);
            }
        }

        private BindableCollection<TimeItem> _startMinutes;
        public BindableCollection<TimeItem> StartMinutes
        {
            get { return _startMinutes; }
            set
            {
                _startMinutes = value;
                NotifyOfPropertyChange(() => StartMinutes);
            }
        }

        private TimeItem _selectedStartMinute;
        public TimeItem SelectedStartMinute
        {
            get { return _selectedStartMinute; }
            set
            {
                _selectedStartMinute = value;
                NotifyOfPropertyChange(() => SelectedStartMinute);
            }
        }

        private BindableCollection<TimeItem> _endHours;
        public BindableCollection<TimeItem> EndHours
        {
            get { return _endHours; }
            set
            {
                _endHours = value;
                NotifyOfPropertyChange(() => EndHours);
            }
        }

        private TimeItem _selectedEndHour;
        public TimeItem SelectedEndHour
        {
            get { return _selectedEndHour; }
            set
            {
                _selectedEndHour = value;
                NotifyOfPropertyChange(() => SelectedEndHour);
            }
        }

        private BindableCollection<TimeItem> _endMinutes;
        public BindableCollection<TimeItem> EndMinutes
        {
            get { return _endMinutes; }
            set
            {
                _endMinutes = value;
                NotifyOfPropertyChange(() => EndMinutes);
            }
        }

        private TimeItem _selectedEndMinute;
        public TimeItem SelectedEndMinute
        {
            get { return _selectedEndMinute; }
            set
            {
                _selectedEndMinute = value;
                NotifyOfPropertyChange(() => SelectedEndMinute);
            }
        }

        #endregion

        /// <summary>
        /// Fills the hour and minute pickers. Hour items hold their hour as minutes since midnight
        /// (9 is 540), so an hour and a minute item add up to the time of day.
        /// </summary>
        public void PrepareData()
        {
            StartHours = hourItems();
            EndHours = hourItems();
            StartMinutes = minuteItems();
            EndMinutes = minuteItems();
        }

        private static BindableCollection<TimeItem> hourItems()
        {
            var items = new BindableCollection<TimeItem>();
            for (int i = 0; i < 24 * 60; i += 60)
            {
                items.Add(new TimeItem { Minutes = i, Display = DateUtil.HourToStr(i) });
            }
            return items;
        }

        private static BindableCollection<TimeItem> minuteItems()
        {
            var items = new BindableCollection<TimeItem>();
            for (int i = 0; i < 60; i++)
            {
                items.Add(new TimeItem { Minutes = i, Display = i.ToString() });
            }
            return items;
        }

        /// <summary>
        /// Unmatched values fall back to the first item, so a time off the list shows as 00.
        /// </summary>
        private TimeItem findTimeItemByMinute(BindableCollection<TimeItem> items, int minute)
        {
            foreach (var c in items)
            {
                if (c.Minutes == minute)
                    return c;
            }
            return items[0];
        }

        /// <summary>
        /// Offers the employees of the shift's location in the staff picker.
        /// </summary>
        public void DoSelectEmployee()
        {
            WaitCursor.Show();
            if (!CheckAccount())
            {
                return;
            }
            ColumnEventResult r = (ColumnEventResult)new EventDispatcher().Dispatch(new ColumnEvent(ColumnEvent.FindAllByVenderId) { VenderId = Item.LocationId });
            if (HasErrorWithMsg(r))
            {
                return;
            }
            // The picker lists the employees in the local edition's form; the choice is matched
            // back by Id.
            var resources = new BindableCollection<Dto.ResourceInfoDto>();
            if (r.Items != null)
            {
                foreach (ResourceInfoDto c in r.Items)
                {
                    resources.Add(c.TranslateTo<Dto.ResourceInfoDto>());
                }
            }
            ResourceSelectViewModel dialog = new ResourceSelectViewModel();
            dialog.EmployeeResources = resources;
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(dialog, null, settings);
            if (dialog.IsCancelled || dialog.SelectedEmployeeResource == null)
            {
                return;
            }
            foreach (ResourceInfoDto c in r.Items)
            {
                if (c.Id == dialog.SelectedEmployeeResource.Id)
                {
                    Employee = c;
                    Item.ResourceId = c.Id;
                    break;
                }
            }
        }

        /// <summary>
        /// Takes the employee and the times from the pickers, turns the times back into UTC and
        /// sends the shift. On a server error the dialog stays open with Saved false.
        /// </summary>
        public void DoSave()
        {
            WaitCursor.Show();
            if (!CheckAccount())
            {
                return;
            }
            if (string.IsNullOrEmpty(Item.ResourceId))
            {
                PopUpUtil.Error(SchedulerResource.Msg__Select_Employee);
                return;
            }
            if (StartDt == null || EndDt == null || SelectedStartHour == null || SelectedStartMinute == null
                || SelectedEndHour == null || SelectedEndMinute == null)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_Invalid_StartEnd_Date);
                return;
            }
            DateTime start = StartDt.Value.Date.AddMinutes(SelectedStartHour.Minutes + SelectedStartMinute.Minutes);
            DateTime end = EndDt.Value.Date.AddMinutes(SelectedEndHour.Minutes + SelectedEndMinute.Minutes);
            if (end <= start)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_Invalid_StartEnd_Date);
                return;
            }
            TimeZoneInfo zone = TZConvert.GetTimeZoneInfo(AppContext.Instance.Account.TimeZone);
            Item.StartTime = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(start, DateTimeKind.Unspecified), zone);
            Item.EndTime = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(end, DateTimeKind.Unspecified), zone);

            WorkShiftEventResult result = (WorkShiftEventResult)new EventDispatcher().Dispatch(new WorkShiftEvent(IsCreating ? WorkShiftEvent.Create : WorkShiftEvent.Update) { WorkShift = Item });
            if (HasErrorWithMsg(result))
            {
                return;
            }
            // The server's copy is kept because it can differ from the shift that was sent.
            UpdatedItem = result.Dto;
            Saved = true;
            TryClose();
        }

        public void DoCancel()
        {
            TryClose();
        }

        protected override void RefreshView()
        {
        }
    }
}
