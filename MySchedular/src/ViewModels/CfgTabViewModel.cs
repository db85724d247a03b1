/*
 * Backs a scheduler settings tab. LoadCfg dispatches a Load event for the current vendor, builds
 * fixed choice lists for tooltip, column width, time scale, start and end time, and header and row
 * height, then selects the stored values and turns stored colors into WPF color text. SaveCfg
 * checks the chosen time range and scale, loads the stored configuration again, overwrites this
 * tab's keys from the current selections, dispatches an Update event and replaces
 * AppContext.Instance.appCfg. LoadCfg has to run before SaveCfg, because SaveCfg dereferences the
 * selected items and color strings that LoadCfg sets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Media;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Common;
using Common.Util;
using Dto;
using MySchedular.Com;
using MySchedular.Util;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// The MEF Export attribute registers this view model under its own type, so it can be imported
    /// where the tab is composed.
    /// </summary>
    [Export(typeof(CfgTabViewModel))]
    public class CfgTabViewModel : PropertyChangedBase
    {
        /// <summary>
        /// The color fields hold WPF color text produced by myColorToStr, such as "#FF000000";
        /// SaveCfg parses them back with ColorConverter.
        /// </summary>
        private string _apptNewColor;
        private string _apptCheckedInColor;
        private string _apptClosedColor;
        private string _apptBilledColor;
        private string _apptPaidColor;
        private string _apptCanceledColor;
        private string _apptHasBalanceColor;
        private string _peakTimeColor;
        private string _offPeakTimeColor;

        /// <summary>
        /// Each list field pairs with a selected-value field, and LoadCfg fills both for every
        /// pair.
        /// </summary>
        private BindableCollection<ComboBoxListItem> _timeScales;
        private ComboBoxListItem _selectedTimeScale;

        private BindableCollection<TimeItem> _startHours;
        private TimeItem _selectedStartHour;

        private BindableCollection<TimeItem> _endHours;
        private TimeItem _selectedEndHour;

        private BindableCollection<int> _columnWidths;
        private int _selectedColumnWidth;

        private BindableCollection<int> _headerHeights;
        private int _selectedHeaderHeight;

        private BindableCollection<int> _rowHeights;
        private int _selectedRowHeight;

        private List<ComboBoxListItem> _apptTooltips;
        private ComboBoxListItem _selectedApptTooltip;

        /// <summary>
        /// Loaded and saved like the appointment colors; an auto property that raises no change
        /// notification.
        /// </summary>
        public string HeaderBkColor { get; set; }

        public BindableCollection<TimeItem> StartHours
        {
            get { return _startHours; }
            set
            {
                _startHours = value;
                NotifyOfPropertyChange(() => StartHours);
            }
        }

        public TimeItem SelectedStartHour
        {
            get { return _selectedStartHour; }
            set
            {
                _selectedStartHour = value;
                NotifyOfPropertyChange(() => SelectedStartHour);
            }
        }

        public BindableCollection<TimeItem> EndHours
        {
            get { return _endHours; }
            set
            {
                _endHours = value;
                NotifyOfPropertyChange(() => EndHours);
            }
        }

        public TimeItem SelectedEndHour
        {
            get { return _selectedEndHour; }
            set
            {
                _selectedEndHour = value;
                NotifyOfPropertyChange(() => SelectedEndHour);
            }
        }


        /// <summary>
        /// Unlike the list and selection properties, the color setters only store the string and
        /// raise no PropertyChanged.
        /// </summary>
        public string ApptNewColor
        {
            get { return _apptNewColor; }
            set { _apptNewColor = value; }
        }

        public string ApptCheckedInColor
        {
            get { return _apptCheckedInColor; }
            set { _apptCheckedInColor = value; }
        }

        public string ApptClosedColor
        {
            get { return _apptClosedColor; }
            set { _apptClosedColor = value; }
        }

        public string ApptBilledColor
        {
            get { return _apptBilledColor; }
            set { _apptBilledColor = value; }
        }

        public string ApptPaidColor
        {
            get { return _apptPaidColor; }
            set { _apptPaidColor = value; }
        }

        public string ApptCanceledColor
        {
            get { return _apptCanceledColor; }
            set { _apptCanceledColor = value; }
        }

        public string ApptHasBalanceColor
        {
            get { return _apptHasBalanceColor; }
            set { _apptHasBalanceColor = value; }
        }

        public string PeakTimeColor
        {
            get { return _peakTimeColor; }
            set { _peakTimeColor = value; }
        }

        public string OffPeakTimeColor
        {
            get { return _offPeakTimeColor; }
            set { _offPeakTimeColor = value; }
        }


        public BindableCollection<int> ColumnWidths
        {
            get { return _columnWidths; }
            set
            {
                _columnWidths = value;
                NotifyOfPropertyChange(() => ColumnWidths);
            }
        }

        public int SelectedColumnWidth
        {
            get { return _selectedColumnWidth; }
            set
            {
                _selectedColumnWidth = value;
                NotifyOfPropertyChange(() => SelectedColumnWidth);
            }
        }

        public BindableCollection<ComboBoxListItem> TimeScales
        {
            get { return _timeScales; }
            set
            {
                _timeScales = value;
                NotifyOfPropertyChange(() => TimeScales);
            }
        }

        public ComboBoxListItem SelectedTimeScale
        {
            get { return _selectedTimeScale; }
            set
            {
                _selectedTimeScale = value;
                NotifyOfPropertyChange(() => SelectedTimeScale);
            }
        }

        /// <summary>
        /// ColorConverter accepts named colors and hex forms such as "#AARRGGBB" and throws
        /// FormatException on text it cannot parse; such an exception ends SaveCfg before the
        /// Update event is dispatched.
        /// </summary>
        MyColor strToMyColor(string str)
        {
            var mc = new MyColor((Color) ColorConverter.ConvertFromString(str));
            return mc;
        }

        public BindableCollection<int> HeaderHeights
        {
            get { return _headerHeights; }
            set
            {
                _headerHeights = value;
                NotifyOfPropertyChange(() => HeaderHeights);
            }
        }

        public int SelectedHeaderHeight
        {
            get { return _selectedHeaderHeight; }
            set
            {
                _selectedHeaderHeight = value;
                NotifyOfPropertyChange(() => SelectedHeaderHeight);
            }
        }

        public BindableCollection<int> RowHeights
        {
            get { return _rowHeights; }
            set
            {
                _rowHeights = value;
                NotifyOfPropertyChange(() => RowHeights);
            }
        }

        public int SelectedRowHeight
        {
            get { return _selectedRowHeight; }
            set
            {
                _selectedRowHeight = value;
                NotifyOfPropertyChange(() => SelectedRowHeight);
            }
        }

        /// <summary>
        /// Validates the selections, merges them into a freshly loaded configuration, persists it
        /// and publishes it through AppContext.
        /// </summary>
        public void SaveCfg()
        {
            // The end must be strictly after the start: start 480 with end 480 is rejected. Both
            // selected hours must be non-null here.
            if (_selectedEndHour.Minutes <= SelectedStartHour.Minutes)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_InvalidDisplayRange);
                return;
            }

            // The scale must fit inside the displayed span. With start 480 and end 540 the span is
            // 60, so scale "60" passes and "120" is rejected. Ids are the numeric strings LoadCfg
            // creates, so int.Parse succeeds, but a selection must exist.
            if (int.Parse(SelectedTimeScale.Id) > _selectedEndHour.Minutes - _selectedStartHour.Minutes)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_TimeScaleTooLarge);
                return;
            }

            WaitCursor.Show();
            // Loading again instead of building a new object means any keys this tab does not set
            // are sent back as they were loaded.
            var evt = new AppCfgEvent(AppCfgEvent.Load)
            {
                VenderId = AppContext.Instance.Vender.Id
            };
            // The dispatcher's result is cast to AppCfgEventResult; a result of another type would
            // throw InvalidCastException here.
            var evtRslt = (AppCfgEventResult)(new EventDispatcher()).Dispatch(evt, null);
            AppCfgDto appCfgDto = evtRslt.Cfg;
            // Colors are stored in MyColor's ToStr form, not as WPF text; myColorToStr turns them
            // back on load.
            appCfgDto.setValue(SettingKey.BilledBkColor, strToMyColor(_apptBilledColor).ToStr());
            appCfgDto.setValue(SettingKey.CanceledBkColor, strToMyColor(_apptCanceledColor).ToStr());
            appCfgDto.setValue(SettingKey.CheckedInBkColor, strToMyColor(ApptCheckedInColor).ToStr());
            appCfgDto.setValue(SettingKey.ClosedBkColor, strToMyColor(ApptClosedColor).ToStr());
            appCfgDto.setValue(SettingKey.NewApptBkColor, strToMyColor(ApptNewColor).ToStr());
            appCfgDto.setValue(SettingKey.PaidBkColor, strToMyColor(ApptPaidColor).ToStr());
            appCfgDto.setValue(SettingKey.HasBalanceBkColor, strToMyColor(ApptHasBalanceColor).ToStr());
            appCfgDto.setValue(SettingKey.PeakTimeBkColor, strToMyColor(PeakTimeColor).ToStr());
            appCfgDto.setValue(SettingKey.OffPeakTimeBkColor, strToMyColor(OffPeakTimeColor).ToStr());
            appCfgDto.setValue(SettingKey.HeaderBkColor, strToMyColor(HeaderBkColor).ToStr());
            // Numbers are stored as decimal strings. Start and end are minute counts, and the time
            // scale keeps its combo Id, so LoadCfg's getIntValue and findByMinute can match them
            // again.
            appCfgDto.setValue(SettingKey.StylistColumnWidth, SelectedColumnWidth.ToString());
            appCfgDto.setValue(SettingKey.StartTime, _selectedStartHour.Minutes.ToString());
            appCfgDto.setValue(SettingKey.EndTime, _selectedEndHour.Minutes.ToString());
            appCfgDto.setValue(SettingKey.TimeScale, SelectedTimeScale.Id);
            appCfgDto.setValue(SettingKey.HeaderHeight, SelectedHeaderHeight.ToString());
            appCfgDto.setValue(SettingKey.RowHeight, SelectedRowHeight.ToString());
            appCfgDto.setValue(SettingKey.ApptTooltip, SelectedApptTooltip.Id);

            // The Update event carries the whole merged configuration, not only the changed keys.
            var evt2 = new AppCfgEvent(AppCfgEvent.Update)
            {
                Cfg = appCfgDto,
                VenderId = AppContext.Instance.Vender.Id
            };
            (new EventDispatcher()).Dispatch(evt2, null);
            // The calendar reads the settings from AppContext on its next refresh.
            AppContext.Instance.appCfg = appCfgDto;

            // Reached only when both dispatches and every conversion above have returned without
            // an exception.
            PopUpUtil.Info(SchedulerResource.Msg_C_SettingIsSaved);
        }

        /// <summary>
        /// Parses the stored text with MyColor.FromStr and returns the WPF Color.ToString text, the
        /// hex form the color properties and strToMyColor work with.
        /// </summary>
        string myColorToStr(string rgba)
        {
            var mc = new MyColor();
            mc.FromStr(rgba);
            if (mc != null)
            {
                return mc.ToColor().ToString();
            }
            return Colors.Black.ToString();
        }

        /// <summary>
        /// Builds each choice list before looking up its stored value, because findByMinute
        /// searches _timeScales and getByMinute searches _startHours.
        /// </summary>
        public void LoadCfg()
        {
            // APPTNOTE is selected first as the default, and it stays selected when no tooltip is
            // stored or the stored Id matches no entry.
            var tooltipList = new List<ComboBoxListItem>();
            tooltipList.Add(new ComboBoxListItem() {Id = "APPTNOTE", Display = SchedulerResource.Label_Appt_Note});
            tooltipList.Add(new ComboBoxListItem() {Id = "CUSTNOTE", Display = SchedulerResource.Label_Cust_Note});
            tooltipList.Add(new ComboBoxListItem() {Id = "APPTFULL", Display = SchedulerResource.Label_Appt_Full});
            ApptTooltips = tooltipList;
            SelectedApptTooltip = tooltipList[0];

            var evt = new AppCfgEvent(AppCfgEvent.Load)
            {
                VenderId = AppContext.Instance.Vender.Id
            };

            var evtRslt = (AppCfgEventResult)(new EventDispatcher()).Dispatch(evt, null);
            AppCfgDto appCfgDto = evtRslt.Cfg;

            // A null value means the key is absent. The match is an exact, case-sensitive
            // comparison with each Id.
            if (appCfgDto.getValue(SettingKey.ApptTooltip) != null)
            {
                foreach (var cbi in _apptTooltips)
                {
                    if (cbi.Id.Equals(appCfgDto.getValue(SettingKey.ApptTooltip)))
                    {
                        SelectedApptTooltip = cbi;
                        break;
                    }
                }
            }

            // Every color key goes through myColorToStr, so the properties hold WPF hex text and
            // not the stored form.
            ApptBilledColor = myColorToStr(appCfgDto.getValue(SettingKey.BilledBkColor));
            ApptCanceledColor = myColorToStr(appCfgDto.getValue(SettingKey.CanceledBkColor));
            ApptCheckedInColor = myColorToStr(appCfgDto.getValue(SettingKey.CheckedInBkColor));
            ApptClosedColor = myColorToStr(appCfgDto.getValue(SettingKey.ClosedBkColor));
            ApptNewColor = myColorToStr(appCfgDto.getValue(SettingKey.NewApptBkColor));
            ApptPaidColor = myColorToStr(appCfgDto.getValue(SettingKey.PaidBkColor));
            ApptHasBalanceColor = myColorToStr(appCfgDto.getValue(SettingKey.HasBalanceBkColor));
            PeakTimeColor = myColorToStr(appCfgDto.getValue(SettingKey.PeakTimeBkColor));
            OffPeakTimeColor = myColorToStr(appCfgDto.getValue(SettingKey.OffPeakTimeBkColor));
            HeaderBkColor = myColorToStr(appCfgDto.getValue(SettingKey.HeaderBkColor));

            // A fixed set of widths. The stored width is assigned below without checking that it
            // is in this list.
            var columnWidths = new BindableCollection<int>();
            columnWidths.Add(80);
            columnWidths.Add(100);
            columnWidths.Add(120);
            columnWidths.Add(140);
            columnWidths.Add(160);
            columnWidths.Add(180);
            columnWidths.Add(200);
            columnWidths.Add(220);
            columnWidths.Add(240);
            columnWidths.Add(280);
            columnWidths.Add(360);
            ColumnWidths = columnWidths;
            SelectedColumnWidth = appCfgDto.getIntValue(SettingKey.StylistColumnWidth);

            // Each Id is the scale in minutes as a string, and the display text comes from
            // DateUtil. SaveCfg parses the Id, so the Ids must stay numeric.
            var timeScales = new BindableCollection<ComboBoxListItem>();
            timeScales.Add(new ComboBoxListItem() {Id = "5", Display = DateUtil.TimeScaleMinToStr(5)});
            timeScales.Add(new ComboBoxListItem() {Id = "10", Display = DateUtil.TimeScaleMinToStr(10)});
            timeScales.Add(new ComboBoxListItem() {Id = "15", Display = DateUtil.TimeScaleMinToStr(15)});
            timeScales.Add(new ComboBoxListItem() {Id = "30", Display = DateUtil.TimeScaleMinToStr(30)});
            timeScales.Add(new ComboBoxListItem() {Id = "60", Display = DateUtil.TimeScaleMinToStr(60)});
            timeScales.Add(new ComboBoxListItem() {Id = "120", Display = DateUtil.TimeScaleMinToStr(120)});
            timeScales.Add(new ComboBoxListItem() {Id = "240", Display = DateUtil.TimeScaleMinToStr(240)});
            timeScales.Add(new ComboBoxListItem() {Id = "360", Display = DateUtil.TimeScaleMinToStr(360)});
            timeScales.Add(new ComboBoxListItem() {Id = "720", Display = DateUtil.TimeScaleMinToStr(720)});
            timeScales.Add(new ComboBoxListItem() {Id = "1440", Display = DateUtil.TimeScaleMinToStr(1440)});
            TimeScales = timeScales;

            // Returns null when the stored scale matches no Id, which leaves no scale selected.
            SelectedTimeScale = findByMinute(appCfgDto.getIntValue(SettingKey.TimeScale));

            // The loop adds half-hour steps from 0 to 1440 inclusive, which is 49 items. Nine
            // larger minute values up to 86400 follow, for 58 items in all.
            var tis = new BindableCollection<TimeItem>();
            for (int i = 0; i <= 1440; i += 30)
            {
                tis.Add(new TimeItem()
                {
                    Minutes = i,
                    Display = DateUtil.MinuteToStrShort(i)
                });
            }
            tis.Add(new TimeItem()
            {
                Minutes = 2880,
                Display = DateUtil.MinuteToStrShort(2880)
            });
            tis.Add(new TimeItem()
            {
                Minutes = 7200,
                Display = DateUtil.MinuteToStrShort(7200)
            });
            tis.Add(new TimeItem()
            {
                Minutes = 14400,
                Display = DateUtil.MinuteToStrShort(14400)
            });
            tis.Add(new TimeItem()
            {
                Minutes = 21600,
                Display = DateUtil.MinuteToStrShort(21600)
            });
            tis.Add(new TimeItem()
            {
                Minutes = 28800,
                Display = DateUtil.MinuteToStrShort(28800)
            });
            tis.Add(new TimeItem()
            {
                Minutes = 43200,
                Display = DateUtil.MinuteToStrShort(43200)
            });
            tis.Add(new TimeItem()
            {
                Minutes = 57600,
                Display = DateUtil.MinuteToStrShort(57600)
            });
            tis.Add(new TimeItem()
            {
                Minutes = 72000,
                Display = DateUtil.MinuteToStrShort(72000)
            });
            tis.Add(new TimeItem()
            {
                Minutes = 86400,
                Display = DateUtil.MinuteToStrShort(86400)
            });
            // StartHours and EndHours share this one collection instance, so one list serves both
            // combos.
            StartHours = tis;
            // A stored minute that is not one of the listed values, such as 495, gives a null
            // selection, and SaveCfg requires both hours to be set.
            SelectedStartHour = getByMinute(appCfgDto.getIntValue(SettingKey.StartTime));

            EndHours = tis;
            // getByMinute searches _startHours, which works for the end time only because both
            // properties hold the same items.
            SelectedEndHour = getByMinute(appCfgDto.getIntValue(SettingKey.EndTime));

            // Header heights are fixed choices, and the stored height is assigned below without a
            // membership check.
            var headerHeights = new BindableCollection<int>();
            headerHeights.Add(20);
            headerHeights.Add(30);
            headerHeights.Add(40);
            headerHeights.Add(50);
            headerHeights.Add(60);
            headerHeights.Add(90);
            headerHeights.Add(120);
            headerHeights.Add(150);
            headerHeights.Add(180);
            HeaderHeights = headerHeights;
            SelectedHeaderHeight = appCfgDto.getIntValue(SettingKey.HeaderHeight);

            // Row heights use the same values as header heights, kept in a separate collection.
            var rowHeights = new BindableCollection<int>();
            rowHeights.Add(20);
            rowHeights.Add(30);
            rowHeights.Add(40);
            rowHeights.Add(50);
            rowHeights.Add(60);
            rowHeights.Add(90);
            rowHeights.Add(120);
            rowHeights.Add(150);
            rowHeights.Add(180);
            RowHeights = rowHeights;
            SelectedRowHeight = appCfgDto.getIntValue(SettingKey.RowHeight);
        }

        /// <summary>
        /// Linear search comparing each Id with the minute's decimal text, so 15 matches "15".
        /// Returns null when nothing matches and needs TimeScales to be set first.
        /// </summary>
        ComboBoxListItem findByMinute(int minute)
        {
            foreach (var ts in _timeScales)
            {
                if (ts.Id.Equals(minute.ToString()))
                {
                    return ts;
                }
            }
            return null;
        }

        /// <summary>
        /// Exact match on Minutes over _startHours. For example, 600 returns its item and 605
        /// returns null.
        /// </summary>
        TimeItem getByMinute(int minute)
        {
            foreach (var st in _startHours)
            {
                if (st.Minutes == minute)
                {
                    return st;
                }
            }
            return null;
        }

        /// <summary>
        /// A plain List, so the view is notified only when the whole list is replaced, not when
        /// items are added.
        /// </summary>
        public List<ComboBoxListItem> ApptTooltips
        {
            get { return _apptTooltips; }
            set
            {
                _apptTooltips = value;
                NotifyOfPropertyChange(() => ApptTooltips);
            }
        }

        public ComboBoxListItem SelectedApptTooltip
        {
            get { return _selectedApptTooltip; }
            set
            {
                _selectedApptTooltip = value;
                NotifyOfPropertyChange(() => SelectedApptTooltip);
            }
        }
    }
}
