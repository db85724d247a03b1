/*
 * Backs the dialog that creates or edits one scheduled event, keeping the event object and a set
 * of recurrence fields on the screen in step. Assigning CurrentEvent unpacks the event's Recur
 * string, range dates and count into checkbox and range properties, and DoSave validates them and
 * packs them back before sending the event through an EventDispatcher and broadcasting a change
 * signal. LoadData must run before CurrentEvent is assigned, because the setter searches the
 * loaded definitions for one whose name matches the event's subject. Recur holds either "NONE" or
 * "WEEKLY:" followed by day digits, Sunday as 0 through Saturday as 6.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

using Caliburn.Micro;
using Dto;
using AppEvent.Event;
using AppEvent.Result;

using MySchedular.Util;
using MySchedular.Com;
using MySchedular.Views;

/// <summary>
/// logic for editing or creating an event
/// </summary>
namespace MySchedular.ViewModels
{
    /// <summary>
    /// Exported under its own type so a composition container can supply it; the view type comes
    /// from the ManagedViewModel base.
    /// </summary>
    [Export(typeof(MyEventEditViewModel))]
    public class MyEventEditViewModel : ManagedViewModel<MyEventEditView>
    {
        /// <summary>
        /// Set after a successful save or delete, so whoever opened the dialog can tell whether to
        /// refresh; closing without either leaves it false.
        /// </summary>
        public bool IsSaved = false;
        /// <summary>
        /// Drives TimeStampStr and NotCreating; DoSave clears it once the event has been stored.
        /// </summary>
        public bool IsCreating = false;

        /// <summary>
        /// Edited in place: the date, time, all-day and attendee properties write straight into
        /// this object.
        /// </summary>
        private MyEvent _currentEvent;
        private String _venderName;
        private IList<MyEventDef> _defs;
        private MyEventDef _selectedDef;
        private IList<ResourceInfoDto> _resources;
        //https://msdn.microsoft.com/en-us/library/documentation/dn950784.aspx
        //https://support.microsoft.com/en-us/help/2766785/how-to-use-the-recur-property-to-create-recurring-appointments-and-me

        private bool _recurWeekly = false;
        /// <summary>
        /// One flag per weekday, matching the Recur digits: Su is 0, Mo 1, up to Sa 6.
        /// </summary>
        private Boolean _checkSu = false, _checkMo = false, _checkTu = false,
        _checkWe = false, _checkTh = false, _checkFr = false, _checkSa = false;

        // Range 
        private DateTime? _rangeStartDate;
        /// <summary>
        /// Range end choices: by occurrence count, no end, or by date; the three setters clear each
        /// other's values.
        /// </summary>
        private bool _rangeEndByRecur = false;
        private int _rangeEndRecur = 0;
        private bool _rangeNoEnd = false;
        private bool _rangeEndByDate = false;
        private DateTime? _rangeEndDate;
        
        /// <summary>
        /// Returns the localised create/update title unless the caller assigns another.
        /// </summary>
        public override String DisplayName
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
  
        private String _displayName = AppResource.SchedulerResource.Msg_CreateUpdateEvent;

        public MyEventEditViewModel()
        {
        }

        
        /// <summary>
        /// Runs the (empty) OnClose hook before the base deactivation, whether the screen is closed
        /// or only deactivated.
        /// </summary>
        protected override void OnDeactivate(bool close)
        {
            OnClose();
            base.OnDeactivate(close);
        }


        /// <summary>
        /// Starts true so a new event shows no recurrence until one is chosen.
        /// </summary>
        private bool _recurNone = true;
        
        public MyEvent CurrentEvent
        {
            get
            {
                return _currentEvent;
            }
            set
            {
                _currentEvent = value;
                
                // A null, empty or "NONE" Recur means no recurrence; any value that is neither
                // this nor "WEEKLY…" leaves both flags as they were.
                if (string.IsNullOrEmpty(_currentEvent.Recur) || "NONE".Equals(_currentEvent.Recur))
                {
                    // RecurNone is set before the checkboxes and range fields because setting it
                    // true clears them; the lines below then restore the saved values.
                    RecurNone = true;
                    RecurWeekly = false;
                }
                else if(_currentEvent.Recur.StartsWith("WEEKLY"))
                {
                    RecurNone = false;
                    RecurWeekly = true;
                }

                
                // Digits are looked up anywhere in the string; "WEEKLY:" holds none, so e.g.
                // "WEEKLY:135" ticks Mo, We and Fr only.
                CheckSu = !string.IsNullOrEmpty(_currentEvent.Recur) && _currentEvent.Recur.Contains("0");
                CheckMo = !string.IsNullOrEmpty(_currentEvent.Recur) && _currentEvent.Recur.Contains("1");
                CheckTu = !string.IsNullOrEmpty(_currentEvent.Recur) && _currentEvent.Recur.Contains("2");
                CheckWe = !string.IsNullOrEmpty(_currentEvent.Recur) && _currentEvent.Recur.Contains("3");
                CheckTh = !string.IsNullOrEmpty(_currentEvent.Recur) && _currentEvent.Recur.Contains("4");
                CheckFr = !string.IsNullOrEmpty(_currentEvent.Recur) && _currentEvent.Recur.Contains("5");
                CheckSa = !string.IsNullOrEmpty(_currentEvent.Recur) && _currentEvent.Recur.Contains("6");
                 
                
                // Order matters: RangeEndByDate false nulls RangeEndDate, and RangeNoEnd true
                // zeroes RangeEndRecur, so the count is written last to survive both.
                RangeStartDate = _currentEvent.RangeStart;
                RangeEndDate = _currentEvent.RangeEnd;
                RangeEndByDate = _currentEvent.RangeEnd.HasValue;
                RangeEndByRecur = _currentEvent.RecurCount > 0;
                RangeNoEnd = !_currentEvent.RangeEnd.HasValue;
                RangeEndRecur = _currentEvent.RecurCount;

                // TimeStampStr reads from the event, so it is refreshed along with it.
                NotifyOfPropertyChange(() => CurrentEvent);
                NotifyOfPropertyChange(() => TimeStampStr);

                //assign appointment def
                foreach (MyEventDef d in _defs)
                {
                    // Picks the definition whose name equals the subject; with no match
                    // SelectedDef keeps whatever LoadData chose. _defs must already be loaded
                    // here.
                    if (d.Name.Equals(CurrentEvent.Subject))
                    {
                        SelectedDef = d;
                        break;
                    }
                }
              
                // The background task immediately hands the work to the UI dispatcher, so the
                // vendor lookup and the VenderName update both run on the UI thread.
                Task.Factory.StartNew(() =>
                {
                    //must update UI
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        VenderCfgEventResult result = (VenderCfgEventResult)new EventDispatcher().Dispatch(
                        new VenderCfgEvent(VenderCfgEvent.GetItemById) { ItemId = CurrentEvent.LocationId }, null);
                        // On a failed lookup VenderName keeps its previous value.
                        if (result.Success)
                        {
                            VenderName = result.Item.Name;
                        }
                    }));

                });
                
               
            }
        }

        
        public String VenderName
        {
            get
            {
                return _venderName;
            }
            set
            {
                _venderName = value;
                NotifyOfPropertyChange(() => VenderName);
            }
        }
        public String TimeStampStr
        {
            get
            {
                // Blank while creating, since a new event has no stored timestamp yet.
                return IsCreating ? "" : CurrentEvent.TimeStampStr;
            }
        }

        public Boolean NotCreating
        {
            get
            {
                return !IsCreating;
            }
        }

        /// <summary>
        /// StartDate and StartTime are two views of one StartFrom value; each setter replaces only
        /// its own part.
        /// </summary>
        public DateTime StartDate
        {
            get
            {
                return _currentEvent.StartFrom;
            }
            set
            {
                // Keeps the existing time: if StartFrom is 10:30 on one day and another day is
                // picked, the result is 10:30 on the new day.
                _currentEvent.StartFrom = value.Date.Add(_currentEvent.StartFrom.TimeOfDay);
                NotifyOfPropertyChange(() => StartDate);
                NotifyOfPropertyChange(() => StartTime);

            }
        }

        public DateTime StartTime
        {
            get
            {
                return _currentEvent.StartFrom;
            }
            set
            {
                // Keeps the date and replaces only the time of day.
                _currentEvent.StartFrom = _currentEvent.StartFrom.Date.Add(value.TimeOfDay);

                NotifyOfPropertyChange(() => StartTime);
                NotifyOfPropertyChange(() => StartDate);
            }
        }

        public DateTime EndDate
        {
            get
            {
                return _currentEvent.EndAt;
            }
            set
            {
                // A day earlier than the start day is replaced by StartDate before use; only its
                // date part is kept, so the end time stays the same.
                if (value.Date < StartDate.Date)
                {
                    value = StartDate; //do not allow this
                }
                _currentEvent.EndAt = value.Date.Add(_currentEvent.EndAt.TimeOfDay);
                NotifyOfPropertyChange(() => EndDate);
                NotifyOfPropertyChange(() => EndTime);

            }
        }

        public DateTime EndTime
        {
            get
            {
                return _currentEvent.EndAt;
            }
            set
            {
                // Replaces only the time, so an end time before the start time on the same day is
                // accepted here and rejected later by DoSave.
                _currentEvent.EndAt = _currentEvent.EndAt.Date.Add(value.TimeOfDay);
                NotifyOfPropertyChange(() => EndDate);
                NotifyOfPropertyChange(() => EndTime);
            }
        }

        public IList<MyEventDef> Defs
        {
            get
            {
                return _defs;
            }
            set
            {
                _defs = value;
                NotifyOfPropertyChange(() => Defs);
            }
        }

        public MyEventDef SelectedDef
        {
            get
            {
                return _selectedDef;
            }
            set
            {
                _selectedDef = value;
                NotifyOfPropertyChange(() => SelectedDef);
            }
        }

        public IList<ResourceInfoDto> Resources
        {
            get
            {
                return _resources;
            }
            set
            {
                _resources = value;
                NotifyOfPropertyChange(() => Resources);
            }
        }

        public ResourceInfoDto SelectedResource
        {
            get
            {
                // Always reads as null, so the picker never shows a selection; only the setter has
                // an effect.
                return null;
            }
            set
            {
                // Replaces the whole attendee list with this one resource's Id; AttendeesDisplay
                // is re-read from the event but not rebuilt here.
                CurrentEvent.Attendees = value.Id;
                NotifyOfPropertyChange(() => SelectedResource);
                NotifyOfPropertyChange(() => AttendeesDisplay);
            }
        }

        public String AttendeesDisplay
        {
            get
            {
                return CurrentEvent.AttendeesDisplay;
            }
        }

        public Boolean AllDay
        {
            get
            {
                return CurrentEvent.AllDayEvent;
            }
            set
            {
                // NotAllDay is derived from this, so both are notified.
                CurrentEvent.AllDayEvent = value;
                NotifyOfPropertyChange(() => AllDay);
                NotifyOfPropertyChange(() => NotAllDay);
            }
        }

        public Boolean NotAllDay
        {
            get
            {
                return !AllDay;
            }
        }

        public bool RecurNone
        {
            get
            {
                return _recurNone;
            }
            set
            {
                _recurNone = value;
                // Switching recurrence off clears every weekday, sets no end, and blanks the range
                // start, end date and count.
                if (_recurNone)
                {
                    CheckMo = false;
                    CheckTu = false;
                    CheckFr = false;
                    CheckSa = false;
                    CheckWe = false;
                    CheckTh = false;
                    CheckSu = false;
                    
                    RangeNoEnd = true;
                    RangeEndDate = null;
                    RangeEndRecur = 0;
                    RangeStartDate = null;
                }
                else
                {
                    // Switching it on seeds the range start from the event's start date unless one
                    // is already set.
                    if(!RangeStartDate.HasValue)
                        RangeStartDate = StartDate;
                }

                NotifyOfPropertyChange(() => RecurNone);
            }
        }

        /// <summary>
        /// Does not clear the weekday boxes; DoSave only reads them when this is true.
        /// </summary>
        public bool RecurWeekly
        {
            get
            {
                return _recurWeekly;
            }
            set
            {
                _recurWeekly = value;
                NotifyOfPropertyChange(() => RecurWeekly);
            }
        }
        public Boolean CheckSu
        {
            get
            {
                return _checkSu;
            }
            set
            {
                _checkSu = value;
                NotifyOfPropertyChange(() => CheckSu);
            }
        }
        public Boolean CheckMo
        {
            get
            {
                return _checkMo;
            }
            set
            {
                _checkMo = value;
                NotifyOfPropertyChange(() => CheckMo);
            }
        }
        public Boolean CheckTu
        {
            get
            {
                return _checkTu;
            }
            set
            {
                _checkTu = value;
                NotifyOfPropertyChange(() => CheckTu);
            }
        }
        public Boolean CheckWe
        {
            get
            {
                return _checkWe;
            }
            set
            {
                _checkWe = value;
                NotifyOfPropertyChange(() => CheckWe);
            }
        }
        public Boolean CheckTh
        {
            get
            {
                return _checkTh;
            }
            set
            {
                _checkTh = value;
                NotifyOfPropertyChange(() => CheckTh);
            }
        }
        public Boolean CheckFr
        {
            get
            {
                return _checkFr;
            }
            set
            {
                _checkFr = value;
                NotifyOfPropertyChange(() => CheckFr);
            }
        }
        public Boolean CheckSa
        {
            get
            {
                return _checkSa;
            }
            set
            {
                _checkSa = value;
                NotifyOfPropertyChange(() => CheckSa);
            }
        }

        public DateTime? RangeStartDate
        {
            get
            {
                return _rangeStartDate;
            }
            set
            {
                _rangeStartDate = value;
                NotifyOfPropertyChange(() => RangeStartDate);
            }
        }

        /// <summary>
        /// EndByDate and EndByCount depend on this, so the view is told they changed too.
        /// </summary>
        public bool RangeEndByRecur
        {
            get
            {
                return _rangeEndByRecur;
            }
            set
            {
                _rangeEndByRecur = value;
                NotifyOfPropertyChange(() => RangeEndByRecur);
                NotifyOfPropertyChange(() => EndByDate);
                NotifyOfPropertyChange(() => EndByCount);
            }
        }

        public int RangeEndRecur
        {
            get
            {
                return _rangeEndRecur;
            }
            set
            {
                _rangeEndRecur = value;
                NotifyOfPropertyChange(() => RangeEndRecur);
            }
        }

        public bool RangeNoEnd
        {
            get
            {
                return _rangeNoEnd;
            }
            set
            {
                _rangeNoEnd = value;
                // No end implies no count; the end date is left as is.
                if (_rangeNoEnd)
                {
                    RangeEndRecur = 0;
                }
                NotifyOfPropertyChange(() => RangeNoEnd);
                NotifyOfPropertyChange(() => EndByDate);
                NotifyOfPropertyChange(() => EndByCount);
            }
        }

        public bool RangeEndByDate
        {
            get
            {
                return _rangeEndByDate;
            }
            set
            {
                _rangeEndByDate = value;
                // Turning on seeds the end date from the event's EndDate when empty; turning off
                // nulls it.
                if (_rangeEndByDate)
                {
                    if (!RangeEndDate.HasValue)
                        RangeEndDate = EndDate;
                }
                else
                {
                    RangeEndDate = null;
                }

                // Ending by date excludes an occurrence count, so the count is zeroed.
                if (RangeEndByDate)
                {
                    RangeEndRecur = 0;
                }
                NotifyOfPropertyChange(() => RangeEndByDate);
                NotifyOfPropertyChange(() => EndByDate);
                NotifyOfPropertyChange(() => EndByCount);
            }
        }

        public DateTime? RangeEndDate
        {
            get
            {
                return _rangeEndDate;
            }
            set
            {
                _rangeEndDate = value;
                NotifyOfPropertyChange(() => RangeEndDate);
            }
        }
        public void LoadData()
        {
            // Shows the busy cursor before the synchronous load; this method does not hide it.
            WaitCursor.Show();
            MyEventEventResult result = (MyEventEventResult)new EventDispatcher().Dispatch(new MyEventEvent(MyEventEvent.LoadAllDefs), null);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            Defs = result.Defs;
            // Pre-selects the first definition, or none when the list is empty.
            SelectedDef = (Defs.Count > 0) ? Defs[0] : null;
        }


        /// <summary>
        /// True only for a weekly event whose range ends by date; EndByCount likewise for a count.
        /// </summary>
        public bool EndByDate
        {
            get
            {
                return RecurWeekly && RangeEndByDate;
            }
        }
        public bool EndByCount
        {
            get
            {
                return RecurWeekly && RangeEndByRecur; 
            }
        }

        public void DoSave()
        {
            // Checks run in this order and the first failure shows an error and stops without
            // changing the event; a start equal to the end also fails.
            if (CurrentEvent.StartFrom >= CurrentEvent.EndAt)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.Err_Invalid_Date);
                return;
            }
            if (SelectedDef == null)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.Msg_Select_Event_Def);
                return;
            }

            if(RecurWeekly)
            {
                if(!RangeStartDate.HasValue)
                {
                    PopUpUtil.Error(AppResource.SchedulerResource.Err_Invalid_Range_Start_Date);
                    return;
                }

                if(RangeEndByDate) //Range End By Date
                {
                    // An end date equal to the range start is rejected as well as an earlier one.
                    if(!RangeEndDate.HasValue || RangeEndDate <= RangeStartDate)
                    {
                        PopUpUtil.Error(AppResource.SchedulerResource.Err_Invalid_Range_Start_End_Date);
                        return;
                    }
                }
                

            }
            // Checked even when the event is not weekly.
            if(this.RangeEndByRecur && RangeEndRecur <= 0)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.Err_Invalid_Occur_Count);
                return;
            }


            WaitCursor.Show();

            // The event's subject always becomes the chosen definition's name, which is what the
            // CurrentEvent setter matches on when it reopens.
            _currentEvent.EventDefId = SelectedDef.Id;
            _currentEvent.Subject = SelectedDef.Name;

            if(RecurNone) { _currentEvent.Recur = "NONE"; }
            
            if (RecurWeekly)
            {
                // Builds e.g. "WEEKLY:15" for Monday and Friday; digits are added in
                // Sunday-to-Saturday order.
                String weekChk = "WEEKLY:";
                if(CheckSu)
                {
                    weekChk += "0";
                }
                if (CheckMo)
                {
                    weekChk += "1";
                }
                if (CheckTu)
                {
                    weekChk += "2";
                }

                if (CheckWe)
                {
                    weekChk += "3";
                }
                if (CheckTh)
                {
                    weekChk += "4";
                }

                if (CheckFr)
                {
                    weekChk += "5";
                }
                if (CheckSa)
                {
                    weekChk += "6";
                }

                // "WEEKLY:" alone is 7 characters, so a length under 8 means no weekday was
                // ticked.
                if(weekChk.Length < 8) //not check any day?
                {
                    PopUpUtil.Error(AppResource.SchedulerResource.Msg_Specify_Weekday);
                    return;
                }

                _currentEvent.Recur = weekChk;
                
            }

            // Without recurrence, count and range are cleared on the event; otherwise the edited
            // range values are copied over.
            if (this.RecurNone) //no recur option selected
            {
                _currentEvent.RecurCount = 0;
                _currentEvent.RangeStart = null;
                _currentEvent.RangeEnd = null;
            }
            else
            {
                _currentEvent.RecurCount = RangeEndRecur;
                _currentEvent.RangeStart = RangeStartDate;
                _currentEvent.RangeEnd = RangeEndDate;
            }

            //By default, we will use the start date as the occurrence date
            _currentEvent.EventRangeStart = _currentEvent.StartFrom;

            //the last possible occurrence
            if ("NONE".Equals(_currentEvent.Recur))
            {
                // A one-off event's window ends when the event ends.
                _currentEvent.EventRangeEnd = _currentEvent.EndAt;
            }
            else
            {
                
                // A recurring event's window ends at the range end date, or is open (null) when
                // there is none.
                if (_currentEvent.RangeEnd.HasValue)
                    _currentEvent.EventRangeEnd = _currentEvent.RangeEnd;
                else
                    _currentEvent.EventRangeEnd = null;

                // With a count, the window end becomes the date of the last occurrence and
                // replaces any range end set above.
                if (_currentEvent.RecurCount > 0)
                {
                    int occur = 0;
                    DateTime evDate = DateTime.Now;
                    int add = 0;
                    while (true)
                    {
                        // Walks forward one day at a time from the range start and counts days
                        // whose weekday digit appears in Recur. Example: start on a Monday,
                        // "WEEKLY:13", count 3 gives Monday, Wednesday, then Monday again, so the
                        // end is seven days after the start, with the start's time of day.
                        evDate = _currentEvent.RangeStart.Value.AddDays(add);
                        if(_currentEvent.Recur.Contains(DayOfWeekToIndex(evDate.DayOfWeek).ToString()))
                        {
                            occur++;
                        }
                        if( occur >= _currentEvent.RecurCount)
                        {
                            break;
                        }
                        add++;
                    }
                    _currentEvent.EventRangeEnd = evDate;
                }
            }
            
            // Sends the whole event for storage; a failure leaves IsSaved and IsCreating
            // unchanged.
            IEventResult result = new EventDispatcher().Dispatch(new MyEventEvent(MyEventEvent.MergeEvent) { Evnt = CurrentEvent }, null);

            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            //send signal
            AppContext.Instance.sigRClient.SendNotify(SigRClient.CHANNEL_EVNT, CurrentEvent.Id);

            // Only reached after the store succeeded and the change signal was sent with the
            // event's Id.
            IsSaved = true;

            PopUpUtil.Info(AppResource.SchedulerResource.Msg_C_Saved);
            // The dialog stays open after saving; clearing IsCreating shows the timestamp and any
            // edit-only controls.
            IsCreating = false;
            NotifyOfPropertyChange(() => NotCreating);
        }

        /// <summary>
        /// Returns the same 0–6 numbering as the DayOfWeek enum values, Sunday first, to match the
        /// digits written into Recur.
        /// </summary>
        private int DayOfWeekToIndex(DayOfWeek dow)
        {
            if (dow.Equals(DayOfWeek.Friday)) return 5;
            if(dow.Equals(DayOfWeek.Monday)) return 1;
            if(dow.Equals(DayOfWeek.Saturday)) return 6;
            if(dow.Equals(DayOfWeek.Sunday)) return 0;
            if(dow.Equals(DayOfWeek.Thursday)) return 4;
            if(dow.Equals(DayOfWeek.Tuesday)) return 2;
            if(dow.Equals(DayOfWeek.Wednesday)) return 3;
            return -1;
        }

        public void DoCancel()
        {
            // Closing goes through OnDeactivate, which runs OnClose.
            TryClose();
        }

        public void DoRemove()
        {
            // Nothing is deleted unless the user confirms.
            if (PopUpUtil.OkOrCancel(AppResource.SchedulerResource.Msg_ConfirmToRemove))
            {
                IEventResult result = new EventDispatcher().Dispatch(new MyEventEvent(MyEventEvent.DeleteEventById) { EventId = CurrentEvent.Id }, null);

                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }

                //send signal
                AppContext.Instance.sigRClient.SendNotify(SigRClient.CHANNEL_EVNT, CurrentEvent.Id); //MyEvent deleted

                // Marked saved so the caller refreshes after a delete just as after a save; the
                // dialog then closes.
                IsSaved = true;


                TryClose();
            }
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Escape closes the dialog the same way as Cancel.
            if (e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }
        }

        public void FindColumns()
        {
            WaitCursor.Show();
            ResourceMultiSelectViewModel vm = new ResourceMultiSelectViewModel();
            // Passes the current comma-separated attendee ids so the picker can show them as
            // already checked.
            vm.SelectedCols = _currentEvent.Attendees;

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            BindableCollection<ResourceItem> cols = new BindableCollection<ResourceItem>();
            ColumnEventResult ewr = (ColumnEventResult)new EventDispatcher().Dispatch(
                new ColumnEvent(ColumnEvent.FindAllByVenderId)
                {
                    VenderId = CurrentUser.Vender.Id
                }, null);
            // Only active resources of the current user's vendor are offered.
            foreach (ResourceItem c in ewr.Items)
            {
                if (c.IsActive)
                    cols.Add(c);
            }
            vm.EmployeeResources = cols;

            // The dialog is modal, so the result is read right after it returns.
            AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
            if (!vm.IsCancelled)
            {
                // A confirmed pick rebuilds both lists from scratch: ids become e.g. "3,7," and
                // the display "\"Ann\", \"Bo\", ", each with a trailing separator.
                _currentEvent.Attendees = "";
                _currentEvent.AttendeesDisplay = "";
                foreach (CheckBoxListItem col in vm.Columns)
                {
                    if (col.IsChecked)
                    {
                        _currentEvent.Attendees += col.Id + ",";
                        _currentEvent.AttendeesDisplay += "\"" + col.Display + "\", ";
                    }
                }

                NotifyOfPropertyChange(() => AttendeesDisplay);
            }
        }
        /// <summary>
        /// Empty override; this screen has nothing to reload when the base asks for a refresh.
        /// </summary>
        protected override void RefreshView()
        {
            
        }

        /// <summary>
        /// Empty hook called on every deactivation.
        /// </summary>
        public void OnClose()
        {
            
        }
    }
}
