/*
 * Supplies list-row models for services, calendar events and tax items, plus an invoice-line row.
 * The first three subclass the generic list item base and use one transfer type for both type
 * arguments, so LoadItemById hands back the given item and NotifyOther does nothing. Each builds
 * multi-line Display text and an icon colour from the base's stored data. InvoiceItemDispModel is
 * a Caliburn.Micro notifying model. Its text also reflects returns and source invoices held in two
 * lists, and it raises click and select events for its owner.
 */
using AppResource;
using MySchedular.Com;
using Common.Util;
using MySchedular.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using Caliburn.Micro;

namespace MySchedular.Other
{
    public class ServiceListItemModel : GenericListItemModel<RemoteDto.ServiceDto, RemoteDto.ServiceDto>
    {
        /// <summary>
        /// Shows the name with an optional code prefix, then the duration in minutes, the fee in
        /// the current account's currency, and an enabled or disabled marker.
        /// </summary>
        public override string Display
        {
            get
            {
                if (_data == null) return "";
                else
                {
                    string str = "";
                    if (!string.IsNullOrEmpty(Data.Code)) str = "[" + Data.Code + "]";
                    str += Data.Name;
                    str += "\r\n";
                    str = str + Data.Duration.ToString() + " " + SchedulerResource.C_Minutes;
                    str = str + " " + AppContext.Instance.Account.ToCurrency(Data.Fee);
                    if (_data.IsActive)
                    {
                        str = str + "(" + SchedulerResource.C_Enabled + ")";
                    }
                    else
                    {
                        str = str + "(" + SchedulerResource.C_Disabled + ")";
                    }

                    return str;
                }

            }
        }

        public override string IconColorStr
        {
            get
            {
                // A missing service and an inactive one both show grey, so only active services
                // stand out in green.
                if (Data == null) return GREY;

                if (Data.IsActive) return GREEN;
                else return GREY;
            }
        }

        /// <summary>
        /// The row already holds the full service, so nothing is fetched and the argument is
        /// returned as is.
        /// </summary>
        public override RemoteDto.ServiceDto LoadItemById(RemoteDto.ServiceDto item)
        {
            return item;
        }

        public override void NotifyOther()
        {

        }
    }

    public class EvntListItemModel : GenericListItemModel<RemoteDto.MyEventDto, RemoteDto.MyEventDto>
    {
        /// <summary>
        /// Builds the event text from the subject, attendees, a time line, an optional weekday
        /// list, and then the details.
        /// </summary>
        public override string Display
        {
            get
            {
                if (_data == null) return "";
                else
                {
                    StringBuilder strBuilder = new StringBuilder();

                    strBuilder.Append(Data.Subject + "\r\n");
                    strBuilder.Append(Data.AttendeesDisplay + "\r\n");

                    // All-day events replace the whole time line, including the time-zone label.
                    if (Data.AllDayEvent)
                    {
                        strBuilder.Append(SchedulerResource.Msg_All_Day_Event + "\r\n");
                    }
                    else
                    {
                        // Weekly recurrences show only the clock times of start and end; all other
                        // events show full date and time without seconds.
                        if (Data.Recur != null && Data.Recur.StartsWith("WEEKLY"))
                        {
                            strBuilder.Append(AppContext.Instance.Account.ToTime(Data.StartFrom) + " ~ ");
                            strBuilder.Append(AppContext.Instance.Account.ToTime(Data.EndAt));
                        }
                        else
                        {
                            strBuilder.Append(AppContext.Instance.Account.DateToStrWithoutSec(Data.StartFrom) + " ~ ");
                            strBuilder.Append(AppContext.Instance.Account.DateToStrWithoutSec(Data.EndAt));
                        }
                        // The time-zone label is appended only when a lookup table was supplied
                        // and it contains the event's zone key.
                        if (Tzs != null && Tzs.ContainsKey(Data.TimeZone))
                        {
                            strBuilder.Append("    " + Tzs[Data.TimeZone]);
                        }
                        strBuilder.Append("\r\n");
                    }

                    // The weekday list is built for weekly events even when they are all-day.
                    if (Data.Recur != null && Data.Recur.StartsWith("WEEKLY"))
                    {
                        strBuilder.Append(SchedulerResource.C_Weekly + " (");

                        string weeklyStr = "";

                        // Each digit from 0 to 6 found anywhere in Recur adds a day, with 0 being
                        // Sunday. For example, a weekly rule containing 1 and 3 but no other such
                        // digit yields the Weekly caption followed by "(Monday, Wednesday)". Days
                        // are always listed from Sunday onward, whatever their order in Recur.
                        if (!string.IsNullOrEmpty(Data.Recur) && Data.Recur.Contains("0"))
                        {
                            if (!string.IsNullOrEmpty(weeklyStr)) weeklyStr += ", ";
                            weeklyStr += SchedulerResource.C_Sunday;
                        }

                        if (!string.IsNullOrEmpty(Data.Recur) && Data.Recur.Contains("1"))
                        {
                            if (!string.IsNullOrEmpty(weeklyStr)) weeklyStr += ", ";
                            weeklyStr += SchedulerResource.C_Monday;
                        }

                        if (!string.IsNullOrEmpty(Data.Recur) && Data.Recur.Contains("2"))
                        {
                            if (!string.IsNullOrEmpty(weeklyStr)) weeklyStr += ", ";
                            weeklyStr += SchedulerResource.C_Tuesday;
                        }

                        if (!string.IsNullOrEmpty(Data.Recur) && Data.Recur.Contains("3"))
                        {
                            if (!string.IsNullOrEmpty(weeklyStr)) weeklyStr += ", ";
                            weeklyStr += SchedulerResource.C_Wednesday;
                        }

                        if (!string.IsNullOrEmpty(Data.Recur) && Data.Recur.Contains("4"))
                        {
                            if (!string.IsNullOrEmpty(weeklyStr)) weeklyStr += ", ";
                            weeklyStr += SchedulerResource.C_Thursday;

                        }

                        if (!string.IsNullOrEmpty(Data.Recur) && Data.Recur.Contains("5"))
                        {
                            if (!string.IsNullOrEmpty(weeklyStr)) weeklyStr += ", ";
                            weeklyStr += SchedulerResource.C_Friday;
                        }

                        if (!string.IsNullOrEmpty(Data.Recur) && Data.Recur.Contains("6"))
                        {
                            if (!string.IsNullOrEmpty(weeklyStr)) weeklyStr += ", ";
                            weeklyStr += SchedulerResource.C_Saturday;
                        }


                        if (!string.IsNullOrEmpty(weeklyStr)) strBuilder.Append(weeklyStr);

                        // The closing parenthesis is written even when no digit matched, which
                        // leaves an empty "()".
                        strBuilder.Append(") " + "\r\n");
                    }

                    strBuilder.Append(Data.Details);

                    return strBuilder.ToString();
                }

            }
        }

        public override string IconColorStr
        {
            get
            {
                if (Data == null) return GREY;

                // The event's own colour string is passed through as is; grey applies only when no
                // event is set.
                return Data.Color;
            }
        }

        /// <summary>
        /// Maps time-zone keys to display labels; it is optional, and leaving it null omits the
        /// zone labels.
        /// </summary>
        public Dictionary<string, string> Tzs { get; set; }

        public override RemoteDto.MyEventDto LoadItemById(RemoteDto.MyEventDto item)
        {
            return item;
        }

        public override void NotifyOther()
        {

        }
    }

    public class TaxListItemModel : GenericListItemModel<RemoteDto.TaxItemDto, RemoteDto.TaxItemDto>
    {
        public override string Display
        {
            get
            {
                if (_data == null) return "";
                else
                {
                    // ValueLabel comes preformatted from the tax item, and a second line marks the
                    // tax as enabled or disabled.
                    string str = _data.Name + " " + _data.ValueLabel + "\r\n";
                    if (_data.IsEnabled)
                    {
                        str = str + "(" + AppResource.SchedulerResource.C_Enabled + ")";
                    }
                    else
                    {
                        str = str + "(" + AppResource.SchedulerResource.C_Disabled + ")";
                    }

                    return str;
                }
            }
        }

        public override string IconColorStr
        {
            get
            {
                // Enabled taxes show green; disabled or missing ones show grey.
                if (Data == null) return GREY;

                if (Data.IsEnabled) return GREEN;
                else return GREY;
            }
        }

        public override RemoteDto.TaxItemDto LoadItemById(RemoteDto.TaxItemDto item)
        {
            return item;
        }

        public override void NotifyOther()
        {

        }
    }

    public class InvoiceItemDispModel : PropertyChangedBase
    {
        /// <summary>
        /// Public backing field: assigning it directly skips the change notifications that the Data
        /// setter raises.
        /// </summary>
        public RemoteDto.InvoiceLineDto _data;

        public RemoteDto.InvoiceLineDto Data
        {
            get
            {
                return _data;
            }
            set
            {
                // Display and ItemRemovability depend on the line, so bound views are told to
                // re-read them too.
                _data = value;
                NotifyOfPropertyChange(() => Data);
                NotifyOfPropertyChange(() => Display);
                NotifyOfPropertyChange(() => ItemRemovability);
            }
        }

        /// <summary>
        /// Return records; entries whose OriLineId matches this line's Id are summed into the
        /// returned count.
        /// </summary>
        public List<RemoteDto.InvoiceReturnDto> InvoiceReturn { get; set; }

        /// <summary>
        /// Links to source invoices; each entry whose LineId matches this line adds a line with the
        /// source invoice number.
        /// </summary>
        public List<RemoteDto.InvoiceReturnDto> OriInvoice { get; set; }

        public string Display
        {
            get
            {
                string str = "";
                if (_data != null)
                {
                    str = _data.Name;
                    if (!string.IsNullOrEmpty(_data.Description))
                    {
                        str = str + "\r\n" + _data.Description;
                    }
                    str = str + "\r\n" + SchedulerResource.C_QTY + ": " + Data.Qty + "      " + SchedulerResource.Title_Sale_UnitPrice + ": " + StrUtil.ToCurrency(_data.Unit);

                    // All tax amounts share one line, each as "name: amount ".
                    if (_data.TaxItems != null && _data.TaxItems.Count > 0)
                    {
                        str = str + "\r\n";
                        foreach (var item in Data.TaxItems)
                        {
                            str = str + item.Name + ": " + StrUtil.ToCurrency(item.Amount) + " ";
                        }
                    }

                    // For example, two matching returns of 1 and 2 units give a returned count of
                    // 3; a total of zero adds no line.
                    int num = 0;
                    if (InvoiceReturn != null)
                    {
                        foreach (var e in InvoiceReturn)
                        {
                            if (e.OriLineId == Data.Id) num += e.Qty;
                        }
                    }

                    if (num != 0) str = str + "\r\n(" + SchedulerResource.C_Returned + ": " + num + ")";

                    // Every matching entry adds its own line, so duplicate entries repeat the
                    // source number.
                    if (OriInvoice != null)
                    {
                        foreach (var e in OriInvoice)
                        {
                            if (e.LineId == Data.Id) str = str + "\r\n(" + SchedulerResource.Source_Invoice + " #" + e.OriInvoiceNo + ")";
                        }
                    }

                }

                return str;
            }
        }

        /// <summary>
        /// Plain field with no notification; call RefreshView after changing it so that
        /// ItemRemovability is re-read.
        /// </summary>
        public bool Removable;

        public string RemoveToolTip
        {
            get
            {
                return SchedulerResource.C_Delete;
            }
        }

        public Visibility ItemRemovability
        {
            get
            {
                // Hidden keeps the button's layout space, unlike Collapsed.
                if (!Removable)
                {
                    return Visibility.Hidden;
                }
                return Visibility.Visible;
            }
        }

        public event EventHandler<EventArgs> ClickEventHandler;

        /// <summary>
        /// Raised with null event arguments; nothing happens when no handler is attached.
        /// </summary>
        public void OnClick()
        {
            ClickEventHandler?.Invoke(this, null);
        }

        public event EventHandler<EventArgs> SelectEventHandler;

        public void OnSelect()
        {
            SelectEventHandler?.Invoke(this, null);
        }

        /// <summary>
        /// Re-announces the line-dependent properties without replacing Data. This is needed after
        /// InvoiceReturn, OriInvoice or Removable change, since none of them raises a notification.
        /// </summary>
        public void RefreshView()
        {
            NotifyOfPropertyChange(() => Data);
            NotifyOfPropertyChange(() => Display);
            NotifyOfPropertyChange(() => ItemRemovability);
        }
    }
}
