/*
 * Backs the scheduler's settings tab. It holds the choices the view binds to, loads them from the
 * stored app, locale and vendor configuration, and writes them back. PrepareData must run first:
 * it builds every option list, later steps look selections up in those lists, and the LocaleCfg
 * and Cfg setters read Locales and WaterMarkFontSizes. DoRefresh then loads the stored values
 * through EventDispatcher and picks the matching items. DoSave validates the hour range and time
 * scale, rewrites the loaded settings, and dispatches the update, logo and vendor events. Colors
 * travel as strings between the color pickers and the settings.
 */
using Caliburn.Micro;
using RemoteDto;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AppResource;
using Common;
using Common.Util;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using MySchedular.Com;
using MySchedular.Util;
using AppEventHandler.Util;
using MySchedular.Views;
using System.Windows;
using System.Globalization;
using static RemoteDto.Constants;
using static MySchedular.Com.AppContext;
namespace MySchedular.ViewModels
{
    /// <summary>
    /// Exported to MEF under its own type, so the container can supply it wherever
    /// ManageSettingTabViewModel is imported.
    /// </summary>
    [Export(typeof(ManageSettingTabViewModel))]
    public class ManageSettingTabViewModel : ManagedViewModel<ManageSettingTabView>
    {

        public override string DisplayName { get { return SchedulerResource.C_Setting; } }

        /// <summary>
        /// Each color string holds what myColorToStr produced on refresh and is parsed again by
        /// strToMyColor on save, so it can hold any text the WPF ColorConverter accepts.
        /// </summary>
        private string _headerBkColor;
        public string HeaderBkColor { get { return _headerBkColor; } set { _headerBkColor = value; NotifyOfPropertyChange(() => HeaderBkColor); } }

        /// <summary>
        /// Start-hour choices in minutes from midnight: PrepareData adds 0 to 1440 in 30-minute
        /// steps, 49 items, and getStartByMinute searches them.
        /// </summary>
        private BindableCollection<TimeItem> _startHours;
        public BindableCollection<TimeItem> StartHours
        {
            get { return _startHours; }
            set { _startHours = value; NotifyOfPropertyChange(() => StartHours); }
        }
        /// <summary>
        /// Compared with SelectedEndHour in DoSave. PrepareData sets both to the same first start
        /// item, minute 0, so a save before a refresh or a new pick fails the range check.
        /// </summary>
        private TimeItem _selectedStartHour;
        public TimeItem SelectedStartHour
        {
            get { return _selectedStartHour; }
            set { _selectedStartHour = value; NotifyOfPropertyChange(() => SelectedStartHour); }
        }

        /// <summary>
        /// End-hour choices reach past midnight: the 49 start values plus 1470 to 2880 in 30-minute
        /// steps, 97 items in total, so a day can end as late as the next midnight.
        /// </summary>
        private BindableCollection<TimeItem> _endHours;
        public BindableCollection<TimeItem> EndHours
        {
            get { return _endHours; }
            set { _endHours = value; NotifyOfPropertyChange(() => EndHours); }
        }
        private TimeItem _selectedEndHour;
        public TimeItem SelectedEndHour
        {
            get { return _selectedEndHour; }
            set { _selectedEndHour = value; NotifyOfPropertyChange(() => SelectedEndHour); }
        }

        private string _apptNewColor;
        public string ApptNewColor { get { return _apptNewColor; } set { _apptNewColor = value; NotifyOfPropertyChange(() => ApptNewColor); } }

        private string _apptCheckedInColor;
        public string ApptCheckedInColor { get { return _apptCheckedInColor; } set { _apptCheckedInColor = value; NotifyOfPropertyChange(() => ApptCheckedInColor); } }

        private string _apptClosedColor;
        public string ApptClosedColor { get { return _apptClosedColor; } set { _apptClosedColor = value; NotifyOfPropertyChange(() => ApptClosedColor); } }

        private string _apptBilledColor;
        public string ApptBilledColor { get { return _apptBilledColor; } set { _apptBilledColor = value; NotifyOfPropertyChange(() => ApptBilledColor); } }

        private string _apptPaidColor;
        public string ApptPaidColor { get { return _apptPaidColor; } set { _apptPaidColor = value; NotifyOfPropertyChange(() => ApptPaidColor); } }

        private string _apptCanceledColor;
        public string ApptCanceledColor { get { return _apptCanceledColor; } set { _apptCanceledColor = value; NotifyOfPropertyChange(() => ApptCanceledColor); } }

        private string _apptHasBalanceColor;
        public string ApptHasBalanceColor { get { return _apptHasBalanceColor; } set { _apptHasBalanceColor = value; NotifyOfPropertyChange(() => ApptHasBalanceColor); } }

        private string _peakTimeColor;
        public string PeakTimeColor { get { return _peakTimeColor; } set { _peakTimeColor = value; NotifyOfPropertyChange(() => PeakTimeColor); } }
        private string _offPeakTimeColor;
        public string OffPeakTimeColor { get { return _offPeakTimeColor; } set { _offPeakTimeColor = value; NotifyOfPropertyChange(() => OffPeakTimeColor); } }

        /// <summary>
        /// Fixed column widths from SettingDefaultValue. The stored COLUMN_WIDTH is assigned to
        /// SelectedColumnWidth directly, so it need not be one of these.
        /// </summary>
        private BindableCollection<int> _columnWidths;
        public BindableCollection<int> ColumnWidths
        {
            get { return _columnWidths; }
            set { _columnWidths = value; NotifyOfPropertyChange(() => ColumnWidths); }
        }

        private int _selectedColumnWidth;
        public int SelectedColumnWidth
        {
            get
            {
                return _selectedColumnWidth;
            }
            set
            {
                _selectedColumnWidth = value;
                NotifyOfPropertyChange(() => SelectedColumnWidth);
            }
        }
        /// <summary>
        /// Time scales in minutes, with Id holding the number as text. DoSave parses it with
        /// int.Parse, and findByMinute compares it as a string.
        /// </summary>
        private BindableCollection<ComboBoxListItem> _timeScales;
        public BindableCollection<ComboBoxListItem> TimeScales
        {
            get
            {
                return _timeScales;
            }
            set
            {
                _timeScales = value;
                NotifyOfPropertyChange(() => TimeScales);
            }
        }

        private ComboBoxListItem _selectedTimeScale;
        public ComboBoxListItem SelectedTimeScale
        {
            get
            {
                return _selectedTimeScale;
            }
            set
            {
                _selectedTimeScale = value;
                NotifyOfPropertyChange(() => SelectedTimeScale);
            }
        }

        /// <summary>
        /// Parses a color string with the WPF ColorConverter, which accepts names and hex forms,
        /// and wraps the result in MyColor. A string the converter cannot parse throws out of
        /// DoSave.
        /// </summary>
        private MyColor strToMyColor(string str)
        {
            return new MyColor((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(str));
        }
        private BindableCollection<int> _headerHeights;
        public BindableCollection<int> HeaderHeights
        {
            get
            {
                return _headerHeights;
            }
            set
            {
                _headerHeights = value;
                NotifyOfPropertyChange(() => HeaderHeights);
            }
        }

        private int _selectedHeaderHeight;
        public int SelectedHeaderHeight
        {
            get
            {
                return _selectedHeaderHeight;
            }
            set
            {
                _selectedHeaderHeight = value;
                NotifyOfPropertyChange(() => SelectedHeaderHeight);
            }
        }

        private BindableCollection<int> _rowHeights;
        public BindableCollection<int> RowHeights
        {
            get
            {
                return _rowHeights;
            }
            set
            {
                _rowHeights = value;
                NotifyOfPropertyChange(() => RowHeights);
            }
        }

        private int _selectedRowHeight;
        public int SelectedRowHeight
        {
            get
            {
                return _selectedRowHeight;
            }
            set
            {
                _selectedRowHeight = value;
                NotifyOfPropertyChange(() => SelectedRowHeight);
            }
        }

        /// <summary>
        /// Checks the account, then validates the display range before anything is written. The
        /// whole AppCfgDto is loaded again so keys this tab does not edit keep their stored values;
        /// then each edited key is overwritten and the update is dispatched. Next the stored logo
        /// is deleted if it was cleared, a chosen file is uploaded, and the vendor item, which
        /// carries the watermark font size, is merged.
        /// </summary>
        public void DoSave()
        {
            WaitCursor.Show();

            if (!CheckAccount()) return;

            // End must be strictly after start: start 540 with end 540 is rejected, and so is any
            // end before the start.
            if (SelectedEndHour.Minutes <= SelectedStartHour.Minutes)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_InvalidDisplayRange);
                return;
            }

            // The scale must fit the shown span: with start 480 and end 600 the span is 120, so a
            // 240 scale is refused while 60 or 120 pass.
            if (int.Parse(SelectedTimeScale.Id) > _selectedEndHour.Minutes - _selectedStartHour.Minutes)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_TimeScaleTooLarge);
                return;
            }

            // The cast expects Load to answer with an AppCfgEventResult. Its Cfg is edited in
            // place and sent back, and its LocaleCfg is reused below.
            AppCfgEventResult res = (AppCfgEventResult)new EventDispatcher().Dispatch(new AppCfgEvent(AppCfgEvent.Load), null);
            AppCfgDto dto = res.Cfg;

            // Update color code.
            dto.setValue(SettingKey.APPT_TYPE_BILLED_COLOR, strToMyColor(_apptBilledColor).ToHtmlStr());
            dto.setValue(SettingKey.APPT_TYPE_CANCELED_COLOR, strToMyColor(_apptCanceledColor).ToHtmlStr());
            dto.setValue(SettingKey.APPT_TYPE_CHECKEDIN_COLOR, strToMyColor(ApptCheckedInColor).ToHtmlStr());
            dto.setValue(SettingKey.APPT_TYPE_CHECKEDOUT_COLOR, strToMyColor(ApptClosedColor).ToHtmlStr());
            dto.setValue(SettingKey.APPT_TYPE_NEW_COLOR, strToMyColor(ApptNewColor).ToHtmlStr());
            dto.setValue(SettingKey.APPT_TYPE_PAID_COLOR, strToMyColor(ApptPaidColor).ToHtmlStr());

            dto.setValue(SettingKey.APPT_TYPE_HasBalance_COLOR, strToMyColor(ApptHasBalanceColor).ToHtmlStr());

            dto.setValue(SettingKey.PEAK_TIME_COLOR, strToMyColor(PeakTimeColor).ToHtmlStr());
            dto.setValue(SettingKey.OFF_PEAK_TIME_COLOR, strToMyColor(OffPeakTimeColor).ToHtmlStr());

            dto.setValue(SettingKey.HEADER_BK_COLOR, strToMyColor(HeaderBkColor).ToHtmlStr());

            // Update row, column size and hour range
            dto.setValue(SettingKey.COLUMN_WIDTH, SelectedColumnWidth.ToString());

            // Hours are stored as minutes from midnight; an end above 1440 falls on the next day,
            // as the " (+1)" labels show.
            dto.setValue(SettingKey.START_HOUR, _selectedStartHour.Minutes.ToString());
            dto.setValue(SettingKey.END_HOUR, _selectedEndHour.Minutes.ToString());
            // The Id text is stored as is, for example "15" for the 15-minute scale.
            dto.setValue(SettingKey.TIME_SCALE, SelectedTimeScale.Id);
            dto.setValue(SettingKey.HEADER_HEIGHT, SelectedHeaderHeight.ToString());
            dto.setValue(SettingKey.ROW_HEIGHT, SelectedRowHeight.ToString());

            dto.setValue(SettingKey.APPT_TOOLTIP, SelectedApptTooltip.Id);
            dto.setValue(SettingKey.WORK_HOUR_SHOWN, SelectedWorkHourOption.Id);

            dto.setValue(SettingKey.START_HOUR, SelectedStartHour.Minutes.ToString());
            dto.setValue(SettingKey.END_HOUR, SelectedEndHour.Minutes.ToString());

            // The locale configuration may be absent; then only the app settings change and
            // LocaleCfg is sent as null.
            var localeDto = res.LocaleCfg;
            if (localeDto != null)
            {
                localeDto.Locale = SelectedLocale.Id;
            }

            IEventResult result = new EventDispatcher().Dispatch(new AppCfgEvent(AppCfgEvent.Update)
            {
                Cfg = dto,
                LocaleCfg = localeDto
            }, null);

            // A failing update ends the save, so no logo or vendor change is sent.
            if (HasErrorWithMsg(result))
                return;

            // The stored logo is removed when the user cleared it, and when a new file replaces
            // it once that file has been read, so at most one logo remains on the server.
            if (_clearLogo)
                new EventDispatcher().Dispatch(new FileEvent(FileEvent.DeleteLogoByItemId)
                {
                    ItemId = Cfg.Id
                }, null);

            // Only ChooseLogo sets a path, and ClearLogo sets it to null, so one save never both
            // clears and uploads.
            if (!String.IsNullOrEmpty(SelectedLogoPath))
            {
                // Upload logo image logic starts //
                string fileName = Path.GetFileName(SelectedLogoPath);
                try
                {
                    // The file is read again here rather than taken from the bodyData field filled
                    // by SelectedLogo. Both the raw bytes and a thumbnail built by ImgUtil are
                    // uploaded.
                    byte[] bodyData = File.ReadAllBytes(SelectedLogoPath);
                    var thumbNail = ImgUtil.buildThumnail(fileName, bodyData);
                    // The existing logo is deleted only after the read and the thumbnail have
                    // succeeded, so an unreadable file leaves the stored logo in place.
                    new EventDispatcher().Dispatch(new FileEvent(FileEvent.DeleteLogoByItemId)
                    {
                        ItemId = Cfg.Id
                    }, null);
                    IEventResult uploadResult = new EventDispatcher().Dispatch(new FileEvent(FileEvent.UploadLogoForItem)
                    {
                        ItemId = Cfg.Id,
                        ItemType = "business",
                        FileName = fileName,
                        FileBody = bodyData,
                        ThumbNail = thumbNail
                    }, null);
                    if (HasErrorWithMsg(uploadResult))
                        return;
                }
                catch (Exception e)
                {
                    // Any read, thumbnail or dispatch failure ends the save with the exception
                    // message. By then the settings update above has already been sent.
                    PopUpUtil.Error(e.Message);
                    return;
                }
            }

            // Sends the vendor item, including the InvoiceWaterMarkFontSize set through
            // SelectedWaterMarkFontSize, only after the settings and logo steps succeed.
            new EventDispatcher().Dispatch(new VenderCfgEvent(VenderCfgEvent.MergeItem)
            {
                Item = Cfg
            }, null);


            PopUpUtil.Info(AppResource.SchedulerResource.Msg_C_SettingIsSaved);
        }

        /// <summary>
        /// View Invoice Sample
        /// </summary>
        public void ViewInvoiceSample() {
            // Opens the server's sample invoice PDF path. A non-null message from OpenUrl is shown
            // to the user as information.
            WaitCursor.Show();
            String failedMsg = AppUtil.OpenUrl(Com.AppContext.Instance.connProxy.ServerUrl + "/invoice/pdf/sample");
            if (failedMsg != null) PopUpUtil.Info(failedMsg);
        }

        /// <summary>
        /// Turns a stored color into WPF Color text, which has the #AARRGGBB form. Any exception
        /// while reading the value falls back to black, #FF000000.
        /// </summary>
        private String myColorToStr(String rgba)
        {
            try
            {
                var color = new MyColor().FromStr(rgba).ToColor();
                return color.ToString();
            }
            catch
            {
                var color = Colors.Black;
                return color.ToString();
            }
        }

        /// <summary>
        /// Builds every option list and selects its first item as a placeholder until DoRefresh
        /// runs. DoRefresh, DoSave and the Cfg and LocaleCfg setters look up or index these lists,
        /// so this must run before them. The hour labels use Account.ToMinute, so the account in
        /// AppContext must already be set.
        /// </summary>
        public void PrepareData()
        {
            WaitCursor.Show();
            // These Ids are the values stored under APPT_TOOLTIP, and DoRefresh matches against
            // them.
            List<ComboBoxListItem> apptTooltips = new List<ComboBoxListItem>();
            apptTooltips.Add(new ComboBoxListItem() { Id = "APPTNOTE", Display = SchedulerResource.Label_Appt_Note });
            apptTooltips.Add(new ComboBoxListItem() { Id = "CUSTNOTE", Display = SchedulerResource.Label_Cust_Note });
            apptTooltips.Add(new ComboBoxListItem() { Id = "APPTFULL", Display = SchedulerResource.Label_Appt_Full });
            ApptTooltips = apptTooltips;
            SelectedApptTooltip = apptTooltips[0];

            var columnWidths = new BindableCollection<int>();
            columnWidths.Add(Constants.SettingDefaultValue.COLUMN_WIDTH_80);
            columnWidths.Add(Constants.SettingDefaultValue.COLUMN_WIDTH_100);
            columnWidths.Add(Constants.SettingDefaultValue.COLUMN_WIDTH_120);
            columnWidths.Add(Constants.SettingDefaultValue.COLUMN_WIDTH_140);
            columnWidths.Add(Constants.SettingDefaultValue.COLUMN_WIDTH_160);
            columnWidths.Add(Constants.SettingDefaultValue.COLUMN_WIDTH_180);
            columnWidths.Add(Constants.SettingDefaultValue.COLUMN_WIDTH_200);
            columnWidths.Add(Constants.SettingDefaultValue.COLUMN_WIDTH_220);
            columnWidths.Add(Constants.SettingDefaultValue.COLUMN_WIDTH_240);
            columnWidths.Add(Constants.SettingDefaultValue.COLUMN_WIDTH_280);
            columnWidths.Add(Constants.SettingDefaultValue.COLUMN_WIDTH_360);
            ColumnWidths = columnWidths;
            SelectedColumnWidth = columnWidths[0];

            // Each Id is the minute count as text, matching what TIME_SCALE stores.
            var timeScales = new BindableCollection<ComboBoxListItem>();
            timeScales.Add(new ComboBoxListItem { Id = "5", Display = DateUtil.TimeScaleMinToStr(5) });
            timeScales.Add(new ComboBoxListItem { Id = "10", Display = DateUtil.TimeScaleMinToStr(10) });
            timeScales.Add(new ComboBoxListItem { Id = "15", Display = DateUtil.TimeScaleMinToStr(15) });
            timeScales.Add(new ComboBoxListItem { Id = "30", Display = DateUtil.TimeScaleMinToStr(30) });
            timeScales.Add(new ComboBoxListItem { Id = "60", Display = DateUtil.TimeScaleMinToStr(60) });
            timeScales.Add(new ComboBoxListItem { Id = "120", Display = DateUtil.TimeScaleMinToStr(120) });
            timeScales.Add(new ComboBoxListItem { Id = "240", Display = DateUtil.TimeScaleMinToStr(240) });
            timeScales.Add(new ComboBoxListItem { Id = "360", Display = DateUtil.TimeScaleMinToStr(360) });
            timeScales.Add(new ComboBoxListItem { Id = "720", Display = DateUtil.TimeScaleMinToStr(720) });
            timeScales.Add(new ComboBoxListItem { Id = "1440", Display = DateUtil.TimeScaleMinToStr(1440) });

            TimeScales = timeScales;
            SelectedTimeScale = timeScales[0];

            var StartHours = new BindableCollection<TimeItem>();
            var endHours = new BindableCollection<TimeItem>();
            // The bound is inclusive: i takes 0, 30, ..., 1440, which is 49 values. Only 1440 gets
            // the " (+1)" label, marking the following midnight.
            for (int i = 0; i <= 1440; i += 30)
            {
                StartHours.Add(new TimeItem { Minutes = i, Display = AppContext.Instance.Account.ToMinute(i) + (i >= 1440 ? " (+1)" : "") });
                endHours.Add(new TimeItem { Minutes = i, Display = AppContext.Instance.Account.ToMinute(i) + (i >= 1440 ? " (+1)" : "") });
            }
            // Extends the end hours only, from 1470 to 2880, and every label here gets " (+1)".
            // For example, 1500 shows as ToMinute(1500) followed by " (+1)".
            for (int i = 1470; i <= 2880; i += 30)
            {
                endHours.Add(new TimeItem { Minutes = i, Display = AppContext.Instance.Account.ToMinute(i) + (i >= 1440 ? " (+1)" : "") });
            }
            // The local StartHours variable shadows the property, so "this." is needed to assign
            // the property.
            this.StartHours = StartHours;
            this.EndHours = endHours;
            SelectedStartHour = StartHours[0];
            // End starts as the very same item as start, minute 0.
            SelectedEndHour = StartHours[0];

            var headerHeights = new BindableCollection<int>();
            headerHeights.Add(Constants.SettingDefaultValue.HEADER_HEIGHT_20);
            headerHeights.Add(Constants.SettingDefaultValue.HEADER_HEIGHT_30);
            headerHeights.Add(Constants.SettingDefaultValue.HEADER_HEIGHT_40);
            headerHeights.Add(Constants.SettingDefaultValue.HEADER_HEIGHT_50);
            headerHeights.Add(Constants.SettingDefaultValue.HEADER_HEIGHT_60);
            headerHeights.Add(Constants.SettingDefaultValue.HEADER_HEIGHT_90);
            headerHeights.Add(Constants.SettingDefaultValue.HEADER_HEIGHT_120);
            headerHeights.Add(Constants.SettingDefaultValue.HEADER_HEIGHT_150);
            headerHeights.Add(Constants.SettingDefaultValue.HEADER_HEIGHT_180);
            headerHeights.Add(Constants.SettingDefaultValue.HEADER_HEIGHT_220);
            headerHeights.Add(Constants.SettingDefaultValue.HEADER_HEIGHT_270);
            headerHeights.Add(Constants.SettingDefaultValue.HEADER_HEIGHT_320);
            HeaderHeights = headerHeights;
            SelectedHeaderHeight = headerHeights[0];

            var rowHeights = new BindableCollection<int>();
            rowHeights.Add(Constants.SettingDefaultValue.ROW_HEIGHT_20);
            rowHeights.Add(Constants.SettingDefaultValue.ROW_HEIGHT_30);
            rowHeights.Add(Constants.SettingDefaultValue.ROW_HEIGHT_40);
            rowHeights.Add(Constants.SettingDefaultValue.ROW_HEIGHT_50);
            rowHeights.Add(Constants.SettingDefaultValue.ROW_HEIGHT_60);
            rowHeights.Add(Constants.SettingDefaultValue.ROW_HEIGHT_90);
            rowHeights.Add(Constants.SettingDefaultValue.ROW_HEIGHT_120);
            rowHeights.Add(Constants.SettingDefaultValue.ROW_HEIGHT_150);
            rowHeights.Add(Constants.SettingDefaultValue.ROW_HEIGHT_180);
            rowHeights.Add(Constants.SettingDefaultValue.ROW_HEIGHT_220);
            rowHeights.Add(Constants.SettingDefaultValue.ROW_HEIGHT_270);
            rowHeights.Add(Constants.SettingDefaultValue.ROW_HEIGHT_320);
            RowHeights = rowHeights;
            SelectedRowHeight = rowHeights[0];




            // Ids are stored under WORK_HOUR_SHOWN and matched again in DoRefresh.
            var workHours = new List<ComboBoxListItem>();
            workHours.Add(new ComboBoxListItem()
            {
                Id = "Fixed",
                Display = SchedulerResource.Msg_Regular_WorkHour_Only
            });
            workHours.Add(new ComboBoxListItem()
            {
                Id = "Shifts",
                Display = SchedulerResource.Msg_Shifts_WorkHour_Only
            });
            workHours.Add(new ComboBoxListItem()
            {
                Id = "PriShifts",
                Display = SchedulerResource.Msg_Auto_WorkHour
            });
            workHours.Add(new ComboBoxListItem()
            {
                Id = "Mix",
                Display = SchedulerResource.Msg_Mix_WorkHour
            });
            WorkHourOptions = workHours;
            SelectedWorkHourOption = workHours[0];

            // Watermark font sizes as text. The Cfg setter matches InvoiceWaterMarkFontSize
            // against these Ids, and the selection setter converts the chosen Id back to an int.
            var waterMarkFonts = new List<ComboBoxListItem>();
            waterMarkFonts.Add(new ComboBoxListItem()
            {
                Id = "60",
                Display = "60"
            });
            waterMarkFonts.Add(new ComboBoxListItem()
            {
                Id = "80",
                Display = "80"
            });
            waterMarkFonts.Add(new ComboBoxListItem()
            {
                Id = "100",
                Display = "100"
            });
            waterMarkFonts.Add(new ComboBoxListItem()
            {
                Id = "120",
                Display = "120"
            });
            waterMarkFonts.Add(new ComboBoxListItem()
            {
                Id = "140",
                Display = "140"
            });
            waterMarkFonts.Add(new ComboBoxListItem()
            {
                Id = "160",
                Display = "160"
            });
            WaterMarkFontSizes = waterMarkFonts;
            SelectedWaterMarkFontSize = waterMarkFonts[0];

            var locales = new List<ComboBoxListItem>();
            // Takes specific cultures plus installed Win32 ones. Each label shows 12.34 formatted
            // as currency and the current time formatted in that culture, so the user can see what
            // a choice changes.
            var cultures = CultureInfo.GetCultures(CultureTypes.SpecificCultures | CultureTypes.InstalledWin32Cultures);
            decimal d = 12.34m;
            DateTime dt = DateTime.Now;
            foreach (var c in cultures)
            {
                locales.Add(new ComboBoxListItem() { Id = c.Name, Display = c.DisplayName + "(" +c.Name+ "),    "+ SchedulerResource.C_Currency+":"+ d.ToString("C", c)+"   "+SchedulerResource.C_Date_Time+":"+dt.ToString(c) });
            }

            // Sorted by label, so the default that the LocaleCfg setter falls back to is the
            // alphabetically first display text.
            Locales = locales.OrderBy(o=>o.Display).ToList();
            SelectedLocale = Locales[0];
        }

        /// <summary>
        /// Refresh app configuration
        /// </summary>
        public void DoRefresh()
        {
            // Loads the stored settings and selects the matching items; a lookup that finds
            // nothing leaves either null or the earlier choice, as noted at each step. Cfg and
            // LocaleCfg are assigned last, and only when the vendor master item is found.
            WaitCursor.Show();
            AppCfgEventResult res = (AppCfgEventResult)new EventDispatcher().Dispatch(new AppCfgEvent(AppCfgEvent.Load), null);
            AppCfgDto dto = res.Cfg;

            // The tooltip selection changes only when the key is present and equals one of the
            // PrepareData Ids; otherwise the earlier choice stays.
            if (dto.getValue(SettingKey.APPT_TOOLTIP) != null)
            {
                foreach (var a in _apptTooltips)
                {
                    if (a.Id.Equals(dto.getValue(SettingKey.APPT_TOOLTIP)))
                    {
                        SelectedApptTooltip = a;
                        break;
                    }
                }
            }

            // Each color goes through myColorToStr, so an unreadable stored value shows as black
            // and is saved as black by the next DoSave.
            ApptBilledColor = myColorToStr(dto.getValue(SettingKey.APPT_TYPE_BILLED_COLOR));
            ApptCanceledColor = myColorToStr(dto.getValue(SettingKey.APPT_TYPE_CANCELED_COLOR));
            ApptCheckedInColor = myColorToStr(dto.getValue(SettingKey.APPT_TYPE_CHECKEDIN_COLOR));
            ApptClosedColor = myColorToStr(dto.getValue(SettingKey.APPT_TYPE_CHECKEDOUT_COLOR));
            ApptNewColor = myColorToStr(dto.getValue(SettingKey.APPT_TYPE_NEW_COLOR));
            ApptPaidColor = myColorToStr(dto.getValue(SettingKey.APPT_TYPE_PAID_COLOR));

            ApptHasBalanceColor = myColorToStr(dto.getValue(SettingKey.APPT_TYPE_HasBalance_COLOR));

            PeakTimeColor = myColorToStr(dto.getValue(SettingKey.PEAK_TIME_COLOR));
            OffPeakTimeColor = myColorToStr(dto.getValue(SettingKey.OFF_PEAK_TIME_COLOR));
            HeaderBkColor = myColorToStr(dto.getValue(SettingKey.HEADER_BK_COLOR));


            // Assigned directly rather than looked up, so a stored width that is not in
            // ColumnWidths is still held.
            SelectedColumnWidth = dto.getIntValue(SettingKey.COLUMN_WIDTH);

            // findByMinute returns null when the stored scale is not one of the ten choices, which
            // leaves SelectedTimeScale null.
            SelectedTimeScale = findByMinute(dto.getIntValue(SettingKey.TIME_SCALE));

            // Null when the stored minutes are off the 30-minute grid; for example, 545 has no
            // match.
            SelectedStartHour = getStartByMinute(dto.getIntValue(SettingKey.START_HOUR));
            SelectedEndHour = getEndByMinute(dto.getIntValue(SettingKey.END_HOUR));

            SelectedHeaderHeight = dto.getIntValue(SettingKey.HEADER_HEIGHT);
            SelectedRowHeight = dto.getIntValue(SettingKey.ROW_HEIGHT);

            // Compared with ==, which compares string text. With no match, the current option
            // stays selected.
            foreach (var a in WorkHourOptions)
            {
                if (a.Id == dto.getValue(SettingKey.WORK_HOUR_SHOWN))
                {
                    SelectedWorkHourOption = a;
                    break;
                }
            }

            // The vendor master is loaded after all settings are shown. When it returns no item,
            // the user is told, and Cfg and LocaleCfg keep their previous values.
            VenderCfgEventResult res2 = (VenderCfgEventResult)new EventDispatcher().Dispatch(new VenderCfgEvent(VenderCfgEvent.GetMaster), null);
            if (res2.Item == null)
            {
                PopUpUtil.NotFound();
                return;
            }

            // Cfg is set before LocaleCfg, and both setters read lists built by PrepareData.
            Cfg = res2.Item;
            LocaleCfg = res.LocaleCfg;
        }
        /// <summary>
        /// Linear search on the Id text that returns the first match, or null.
        /// </summary>
        private ComboBoxListItem findByMinute(int minute)
        {
            foreach (ComboBoxListItem si in _timeScales)
            {
                if (si.Id.Equals(minute.ToString()))
                    return si;
            }
            return null;
        }
        /// <summary>
        /// Returns the start item whose Minutes equals the argument, or null.
        /// </summary>
        private TimeItem getStartByMinute(int minute)
        {
            foreach (TimeItem si in _startHours)
            {
                if (si.Minutes == minute)
                    return si;
            }
            return null;
        }
        /// <summary>
        /// Same search over the end hours, which include values above 1440.
        /// </summary>
        private TimeItem getEndByMinute(int minute)
        {
            foreach (TimeItem si in _endHours)
            {
                if (si.Minutes == minute)
                    return si;
            }
            return null;
        }
        protected override void RefreshView()
        {
        }
        /// <summary>
        /// Filled once by PrepareData; DoRefresh iterates this field directly.
        /// </summary>
        private List<ComboBoxListItem> _apptTooltips;
        public List<ComboBoxListItem> ApptTooltips
        {
            get
            {
                return _apptTooltips;
            }
            set
            {
                _apptTooltips = value;
                NotifyOfPropertyChange(() => ApptTooltips);
            }
        }

        private ComboBoxListItem _selectedApptTooltip;
        public ComboBoxListItem SelectedApptTooltip
        {
            get
            {
                return _selectedApptTooltip;
            }
            set
            {
                _selectedApptTooltip = value;
                NotifyOfPropertyChange(() => SelectedApptTooltip);
            }
        }


        private List<ComboBoxListItem> _workHourOptions;
        public List<ComboBoxListItem> WorkHourOptions
        {
            get
            {
                return _workHourOptions;
            }
            set
            {
                _workHourOptions = value;
                NotifyOfPropertyChange(() => WorkHourOptions);
            }
        }

        /// <summary>
        /// Its Id is written under WORK_HOUR_SHOWN on save.
        /// </summary>
        private ComboBoxListItem _selectedWorkHourOption;
        public ComboBoxListItem SelectedWorkHourOption
        {
            get
            {
                return _selectedWorkHourOption;
            }
            set
            {
                _selectedWorkHourOption = value;
                NotifyOfPropertyChange(() => SelectedWorkHourOption);
            }
        }
        /// <summary>
        /// Set by ClearLogo and reset by ChooseLogo. While it is true, SelectedLogo shows the
        /// bundled placeholder and DoSave deletes the stored logo.
        /// </summary>
        private Boolean _clearLogo;

        /// <summary>
        /// Vendor configuration item that DoRefresh loads and DoSave merges back. Its Id is used
        /// for the logo events and the logo URL.
        /// </summary>
        private VenderCfgDto _cfg;
        public VenderCfgDto Cfg
        {
            get
            {
                return _cfg;
            }
            // Raising SelectedLogo makes the view fetch the server logo for the new item. The
            // watermark selection is then synced from the item, and setting it writes the same
            // size back into Cfg. A size missing from the list leaves the selection unchanged. The
            // value must not be null, because its font size is read.
            set
            {
                _cfg = value;
                NotifyOfPropertyChange(() => Cfg);
                NotifyOfPropertyChange(() => SelectedLogo);

                foreach (ComboBoxListItem c in WaterMarkFontSizes)
                {
                    if (c.Id.Equals(Cfg.InvoiceWaterMarkFontSize.ToString()))
                    {
                        SelectedWaterMarkFontSize = c;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Locale configuration returned along with the app settings; DoSave writes
        /// SelectedLocale.Id into it.
        /// </summary>
        private LocaleCfgDto _localeCfg;
        public LocaleCfgDto LocaleCfg
        {
            get
            {
                return _localeCfg;
            }
            // Resets to the first locale before matching, so a null value or an unknown locale Id
            // leaves the first entry selected. Locales must already be filled.
            set
            {
                _localeCfg = value;
                NotifyOfPropertyChange(() => LocaleCfg);
                SelectedLocale = Locales[0];// default
                foreach (var l in Locales)
                {
                    if (l.Id == _localeCfg?.Locale)
                    {
                        SelectedLocale = l;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Path of a local image picked in ChooseLogo. Setting it also raises SelectedLogo so the
        /// preview updates.
        /// </summary>
        private String _selectedLogoPath;
        public String SelectedLogoPath
        {
            get
            {
                return _selectedLogoPath;
            }
            set
            {
                _selectedLogoPath = value;
                NotifyOfPropertyChange(() => SelectedLogoPath);
                NotifyOfPropertyChange(() => SelectedLogo);
            }
        }

        /// <summary>
        /// JPEG bytes of the local file, refilled each time SelectedLogo is read while a path is
        /// set.
        /// </summary>
        private byte[] bodyData;

        /// <summary>
        /// Picks the preview in this order: the bundled placeholder when the logo is cleared, the
        /// chosen local file, the server logo for Cfg, and finally the placeholder.
        /// </summary>
        public ImageSource SelectedLogo
        {
            get
            {
                if (_clearLogo)
                    return new BitmapImage(new Uri("/MyScheduler;component/Images/anonymous-icon.png", UriKind.RelativeOrAbsolute));

                if (!String.IsNullOrEmpty(SelectedLogoPath))
                {
                    // The file is opened each time the getter runs and converted to JPEG bytes
                    // through ImgUtil. A null conversion yields no image.
                    using (Stream fs = File.Open(SelectedLogoPath, FileMode.Open))
                    {
                        bodyData = ImgUtil.bitmapImageToJpg(ImgUtil.StreamToImg(fs));
                    }

                    if (bodyData == null)
                        return null;
                    using (var stream = new MemoryStream(bodyData))
                    {
                        var bmp = new BitmapImage();
                        bmp.BeginInit();
                        bmp.StreamSource = stream;
                        // OnLoad decodes the bitmap during EndInit, so the MemoryStream can be
                        // disposed when the using block ends. Freeze makes the image usable from
                        // other threads.
                        bmp.CacheOption = BitmapCacheOption.OnLoad;
                        bmp.EndInit();
                        bmp.Freeze();
                        return bmp;
                    }
                }

                if (Cfg != null)
                    return new BitmapImage(new Uri(AppContext.Instance.connProxy.ServerUrl + "/view/img/logo/" + Cfg.Id + "?token=" + AppContext.Instance.connProxy.Token + "&d=" + ShortGuid.NewGuid()));

                return new BitmapImage(new Uri("/MyScheduler;component/Images/anonymous-icon.png", UriKind.RelativeOrAbsolute));
            }
        }

        /// <summary>
        /// Lets the user pick one image file. A file larger than the connection's MaxFileSize is
        /// refused with a message and changes nothing. For an accepted file, the cleared flag is
        /// reset before the path is set, because the path setter raises SelectedLogo and the getter
        /// checks the flag first.
        /// </summary>
        public void ChooseLogo()
        {
            WaitCursor.Show();
            var dlg = new Microsoft.Win32.OpenFileDialog
            {
                Title = SchedulerResource.Msg_Vender_SeleJpgFile + "...",
                Multiselect = false,
                Filter = SchedulerResource.Msg_Image_Files + "(*.jpg; *.jpeg; *.gif; *.bmp; *.png)|*.jpg; *.jpeg; *.gif; *.bmp; *.png"
            };

            if (dlg.ShowDialog() == true)
            {
                if (new FileInfo(dlg.FileName).Length > AppContext.Instance.connProxy.MaxFileSize)
                {
                    PopUpUtil.Error(SchedulerResource.Msg_File_Too_Large);
                    return;
                }
                _clearLogo = false;
                SelectedLogoPath = dlg.FileName;
            }
        }

        /// <summary>
        /// The flag is set before the path, so the SelectedLogo notification raised by the path
        /// setter already shows the placeholder. Nothing is deleted on the server until DoSave.
        /// </summary>
        public void ClearLogo()
        {
            WaitCursor.Show();
            _clearLogo = true;
            SelectedLogoPath = null;
        }

        private IList<ComboBoxListItem> _waterMarkFontSizes;
        public IList<ComboBoxListItem> WaterMarkFontSizes
        {
            get { return _waterMarkFontSizes; }
            set
            {
                _waterMarkFontSizes = value;
                NotifyOfPropertyChange(() => WaterMarkFontSizes);
            }
        }
        private ComboBoxListItem _selectedWaterMarkFontSize;
        public ComboBoxListItem SelectedWaterMarkFontSize
        {
            get
            {
                return _selectedWaterMarkFontSize;
            }
            // Writes the chosen size into Cfg when one is loaded. A null selection or a
            // non-numeric Id is swallowed by the empty catch, leaving Cfg unchanged.
            set
            {
                _selectedWaterMarkFontSize = value;
                NotifyOfPropertyChange(() => SelectedWaterMarkFontSize);
                try
                {
                    if (Cfg != null)
                        Cfg.InvoiceWaterMarkFontSize = Convert.ToInt32(SelectedWaterMarkFontSize.Id);
                }
                catch
                {

                }
            }
        }



        private List<ComboBoxListItem> _locales;
        public List<ComboBoxListItem> Locales
        {
            get
            {
                return _locales;
            }
            set
            {
                _locales = value;
                NotifyOfPropertyChange(() => Locales);
            }
        }

        /// <summary>
        /// Its Id is copied into LocaleCfg.Locale on save when a locale configuration exists.
        /// </summary>
        private ComboBoxListItem _selectedLocale;
        public ComboBoxListItem SelectedLocale
        {
            get
            {
                return _selectedLocale;
            }
            set
            {
                _selectedLocale = value;
                NotifyOfPropertyChange(() => SelectedLocale);
            }
        }
    }
}
