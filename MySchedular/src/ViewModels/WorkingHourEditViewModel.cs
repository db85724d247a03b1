using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Common;
using Common.Util;
using Dto;
using MySchedular.Util;
using MySchedular.Views;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Caliburn.Micro view model that edits one working-hour DTO through weekday, hour, minute and
    /// location pickers, and the caller reads Saved and Timespan after the dialog closes.
    /// PrepareData must run before Timespan is assigned, because the setter looks up entries in the
    /// hour, minute, weekday and location lists and iterates Locations. While a DTO is loaded,
    /// reading Timespan copies the current picker selections back into it.
    /// </summary>
    [Export(typeof(WorkingHourEditViewModel))]
    public class WorkingHourEditViewModel : ManagedViewModel<WorkingHourEditView>
    {
        private string _displayName = SchedulerResource.DisplayName_WorkingHour;

        /// <summary>
        /// Set to true only by DoSave, so a dialog closed through DoCancel or Escape leaves it
        /// false and the caller can ignore the DTO.
        /// </summary>
        public bool Saved;
        public bool IsAdding;

        /// <summary>
        /// The staff member whose hours are edited, when the caller has one.
        /// </summary>
        public RemoteDto.ResourceInfoDto Employee { get; set; }

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        protected override void RefreshView()
        {
        }

        private BindableCollection<TimeItem> _startHours;

        /// <summary>
        /// Each hour item stores its hour as minutes since midnight (0, 60, … 1380), not as an hour
        /// number, so hour and minute items can be added directly.
        /// </summary>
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

        /// <summary>
        /// Each of the four time selections also raises a change for PlusDayVisible, because that
        /// value is derived from all four and has no setter of its own to notify the view.
        /// </summary>
        public TimeItem SelectedStartHour
        {
            get { return _selectedStartHour; }
            set
            {
                _selectedStartHour = value;
                NotifyOfPropertyChange(() => SelectedStartHour);
                NotifyOfPropertyChange(() => PlusDayVisible);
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
                NotifyOfPropertyChange(() => PlusDayVisible);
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
                NotifyOfPropertyChange(() => PlusDayVisible);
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
                NotifyOfPropertyChange(() => PlusDayVisible);
            }
        }

        /// <summary>
        /// Shows the next-day marker when the end time falls before the start time. For example,
        /// start 22:30 gives 1320 + 30 = 1350 and end 06:00 gives 360, so it is Visible. Equal
        /// times count as the same day and stay Collapsed, as does any missing selection.
        /// </summary>
        public Visibility PlusDayVisible
        {
            get
            {
                if (_selectedStartHour == null || _selectedEndHour == null ||
                    _selectedStartMinute == null || _selectedEndMinute == null)
                {
                    return Visibility.Collapsed;
                }
                if ((SelectedStartHour.Minutes + SelectedStartMinute.Minutes) <=
                    (SelectedEndHour.Minutes + SelectedEndMinute.Minutes))
                    return Visibility.Collapsed;
                else return Visibility.Visible;
            }
        }

        private TimeSpanInfoDto _timespan;

        public TimeSpanInfoDto Timespan
        {
            // Each read writes the selections back into the stored DTO. Hour items hold minutes,
            // so they are divided by 60 (1320 / 60 = 22). The weekday key is a DayOfWeek name,
            // which lets Enum.Parse rebuild the enum. All five selections must be set whenever a
            // DTO is present.
            get
            {
                if (_timespan != null)
                {
                    _timespan.DayOfWeek = (DayOfWeek) Enum.Parse(typeof (DayOfWeek), _selectedWeekday.Key);
                    _timespan.StartHour = SelectedStartHour.Minutes/60;
                    _timespan.StartMinute = SelectedStartMinute.Minutes;
                    _timespan.EndHour = SelectedEndHour.Minutes/60;
                    _timespan.EndMinute = SelectedEndMinute.Minutes;
                }

                return _timespan;
            }
            set
            {
                // Assigning a DTO drives the selections from it rather than the other way round,
                // and each setter below raises its own change notification.
                _timespan = value;

                SelectedWeekday = _timespan == null ? null : findDayFromList(_timespan.DayOfWeek);
                // Hours are multiplied by 60 to match the minute-based hour items. StartHour 9
                // selects the item with Minutes 540. A value with no matching item falls back to
                // the first entry, 00.
                SelectedStartHour = findTimeItemByMinute(StartHours, _timespan.StartHour*60);
                SelectedStartMinute = findTimeItemByMinute(StartMinutes, _timespan.StartMinute);
                SelectedEndHour = findTimeItemByMinute(EndHours, _timespan.EndHour*60);
                SelectedEndMinute = findTimeItemByMinute(EndMinutes, _timespan.EndMinute);

                // The location is matched by Id against the prepared list. If no entry matches,
                // SelectedLocation keeps whatever it held before.
                if (_timespan.LocationId != null)
                {
                    foreach (var c in Locations)
                    {
                        if (_timespan.LocationId.Equals(c.Id))
                        {
                            SelectedLocation = c;
                            break;
                        }
                    }
                }

                NotifyOfPropertyChange(() => Timespan);
            }
        }

        /// <summary>
        /// Compares each item's Key with the enum name, so it relies on PrepareData keying items by
        /// DayOfWeek.ToString(). An unmatched day falls back to the first item, Monday.
        /// </summary>
        private OptionItem findDayFromList(DayOfWeek dow)
        {
            foreach (var item in Weekdays)
            {
                if (item.Key.Equals(dow.ToString()))
                    return item;
            }

            return Weekdays[0];
        }

        /// <summary>
        /// Linear search by exact minute value. When nothing matches it returns the first item, and
        /// an empty collection makes items[0] throw.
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

        private BindableCollection<OptionItem> _weekdays;

        public BindableCollection<OptionItem> Weekdays
        {
            get { return _weekdays; }
            set
            {
                _weekdays = value;
                NotifyOfPropertyChange(() => Weekdays);
            }
        }

        private OptionItem _selectedWeekday;

        public OptionItem SelectedWeekday
        {
            get { return _selectedWeekday; }
            set
            {
                _selectedWeekday = value;
                NotifyOfPropertyChange(() => SelectedWeekday);
            }
        }

        /// <summary>
        /// Fills every picker source. It has to be called before Timespan is set, because the
        /// setter resolves its selections against these lists.
        /// </summary>
        public void PrepareData()
        {
            WaitCursor.Show();

            // Keys are the culture-independent enum names, used for lookup and parsing, while
            // labels are day names in the current culture for display. The list starts on Monday,
            // which makes Monday the fallback day.
            var weekdays = new BindableCollection<OptionItem>
            {
                new OptionItem
                {
                    Key = DayOfWeek.Monday.ToString(),
                    Label = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Monday)
                },
                new OptionItem
                {
                    Key = DayOfWeek.Tuesday.ToString(),
                    Label = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Tuesday)
                },
                new OptionItem
                {
                    Key = DayOfWeek.Wednesday.ToString(),
                    Label = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Wednesday)
                },
                new OptionItem
                {
                    Key = DayOfWeek.Thursday.ToString(),
                    Label = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Thursday)
                },
                new OptionItem
                {
                    Key = DayOfWeek.Friday.ToString(),
                    Label = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Friday)
                },
                new OptionItem
                {
                    Key = DayOfWeek.Saturday.ToString(),
                    Label = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Saturday)
                },
                new OptionItem
                {
                    Key = DayOfWeek.Sunday.ToString(),
                    Label = CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(DayOfWeek.Sunday)
                }
            };

            Weekdays = weekdays;

            var startHours = new BindableCollection<TimeItem>();
            // Twenty-four entries, one per hour, from 0 to 1380 minutes.
            for (int i = 0; i < 24*60; i += 60)
            {
                startHours.Add(new TimeItem {Minutes = i, Display = DateUtil.HourToStr(i)});
            }
            StartHours = startHours;

            var endHours = new BindableCollection<TimeItem>();
            for (int i = 0; i < 24*60; i += 60)
            {
                endHours.Add(new TimeItem {Minutes = i, Display = DateUtil.HourToStr(i)});
            }
            EndHours = endHours;


            var startMinutes = new BindableCollection<TimeItem>();
            // Sixty entries, 0 to 59, each shown as the bare number without zero padding, so 5
            // appears as "5".
            for (int i = 0; i < 60; i++)
            {
                startMinutes.Add(new TimeItem {Minutes = i, Display = i.ToString()});
            }
            StartMinutes = startMinutes;

            var endMinutes = new BindableCollection<TimeItem>();
            for (int i = 0; i < 60; i++)
            {
                endMinutes.Add(new TimeItem {Minutes = i, Display = i.ToString()});
            }
            EndMinutes = endMinutes;

            // Fetches all vendor configurations through the event dispatcher. The result is cast
            // to VenderCfgEventResult and is read only in the permitted branch below.
            VenderCfgEventResult venderCfgEventResult = (VenderCfgEventResult) new EventDispatcher()
                .Dispatch(new VenderCfgEvent(VenderCfgEvent.GetAll), null);
                
            var locationlist = new List<ComboBoxListItem>();
            // Users with this permission may pick any vendor configuration as the location. All
            // other users get a single entry for their own vendor.
            if (HasPermission(Permission.AddWorkingHourNtoAnyMobile))
            {
                foreach (VenderCfgDto vn in venderCfgEventResult.Items)
                {
                    locationlist.Add(new ComboBoxListItem()
                    {
                        Id=vn.Id,
                        Display=vn.Name
                    });
                }
            }else {
                locationlist.Add(new ComboBoxListItem()
                        {
                            Id = CurrentUser.Vender.Id,
                            Display= CurrentUser.Vender.Name
                        });
            }
            // Replacing the list raises a change notification, so the location combo box rebinds.
            Locations = locationlist;
        }

        private List<ComboBoxListItem> _locations;
        public List<ComboBoxListItem> Locations
        {
            get { return _locations; }
            set
            {
                _locations = value;
                NotifyOfPropertyChange(() => Locations);
            }
        }

        public ComboBoxListItem _selectedLocation;
        public ComboBoxListItem SelectedLocation {
            get { return _selectedLocation; }
            set {
                _selectedLocation = value;
                NotifyOfPropertyChange(() => SelectedLocation);
            }
        }

        /// <summary>
        /// Saved tells the caller to take Timespan. The chosen location is copied into the DTO
        /// here when a location is selected.
        /// </summary>
        public void DoSave()
        {
            // Saved is set before TryClose so it is already true when the caller handles the
            // close.
            Saved = true;
            // The location is copied into the DTO only when both a DTO and a selection exist.
            // Otherwise the DTO keeps its previous LocationId and LocationName.
            if(_timespan != null && _selectedLocation != null){
                this._timespan.LocationId = _selectedLocation.Id;
                this._timespan.LocationName = _selectedLocation.Display;
            }

            TryClose();
        }

        public void DoCancel()
        {
            TryClose();
        }

        /// <summary>
        /// Escape closes without saving and Return saves. Both are handled on key release.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }
            if (e.Key.Equals(Key.Return))
            {
                DoSave();
            }
        }
    }
}
