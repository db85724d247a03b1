/*
 * Concrete list-row models for work hours, shifts, shift plans, resources, sales, invoices,
 * products, payment methods and payments, plus a settings tile and a save button. Each row model
 * plugs into the generic base class. It formats Data into CRLF-separated text and picks a status
 * colour. It then either fetches a complex object through the event dispatcher or returns the
 * passed item unchanged. Rows with extra Data-derived properties raise their notices from
 * NotifyOther.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Caliburn.Micro;
using RemoteAppEvent.Event;
using RemoteDto;
using MySchedular.Com;
using RemoteAppEvent.Result;
using Microsoft.Extensions.Caching.Memory;
using Common;
using System.Windows;
using AppResource;
using MySchedular.Util;
using System.Windows.Controls;
using System.ComponentModel.Composition;
using Common.Util;


namespace MySchedular.Other
{
    public class WorkHourListItemModel : GenericListItemModel<TimeSpanInfoDto, TimeSpanInfoDto>
    {
        /// <summary>
        /// Shows '[weekday] start ~ end' using minutes since midnight. For example, 22:00–06:00
        /// gives 1320 and 360, and because the end is smaller a '+1' day marker is appended.
        /// </summary>
        public override string Display
        {

            get
            {
                if (Data == null) return "";
                var startMi = Data.StartHour * 60 + Data.StartMinute;
                var endMi = Data.EndHour * 60 + Data.EndMinute;
                string str = "[" + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(Data.DayOfWeek) + "] " +
                        MySchedular.Com.AppContext.Instance.Account.ToMinute(startMi) + " ~ " +
                        MySchedular.Com.AppContext.Instance.Account.ToMinute(endMi);
                if (endMi < startMi)
                {
                    str += " +1" + SchedulerResource.C_Day;
                }
                return str;
            }
        }
        /// <summary>
        /// Work hours are always shown green.
        /// </summary>
        public override string IconColorStr
        {
            get
            {
                return GREEN;
            }
        }
        public override void NotifyOther()
        {

        }


        /// <summary>
        /// Returns the item itself. Because the base checks the shared cache first, an object
        /// already cached under the same Id is shown instead, unless ForceLoad was set.
        /// </summary>
        public override TimeSpanInfoDto LoadItemById(TimeSpanInfoDto item)
        {
            return item;
        }
    }
    public class WorkShiftListItemModel : GenericListItemModel<WorkShiftDto, WorkShiftComplex>
    {
        /// <summary>
        /// Shows the start's weekday and the start–end times in account time converted from UTC. It
        /// then adds the employee, a published marker when the shift is applied, and the last
        /// update time.
        /// </summary>
        public override string Display
        {

            get
            {
                if (Data == null || Data.Dto == null) return "";
                var str = MySchedular.Com.AppContext.Instance.Account.FromUtc(Data.Dto.StartTime).ToString("dddd") + "  " +
                        MySchedular.Com.AppContext.Instance.Account.FromUtcToStrNoSec(Data.Dto.StartTime) + " - ";
                str += MySchedular.Com.AppContext.Instance.Account.FromUtcToStrNoSec(Data.Dto.EndTime) + "\r\n";
                str += Data.Employee.NameAndNo + "\r\n";
                if (Data.Dto.IsApplied) {
                    str += SchedulerResource.C_Published + "  ";
                }
                str += SchedulerResource.Msg_Last_Update + ":" + MySchedular.Com.AppContext.Instance.Account.FromUtcToStr(Data.Dto.LastUpdate);
                return str;
            }
        }
        public override string IconColorStr
        {
            get
            {
                // Applied shifts are green; unapplied shifts and missing data are grey.
                if (Data == null || Data.Dto == null) return GREY;
                if (Data.Dto.IsApplied) {
                    return GREEN;
                } else
                {
                    return GREY;
                }       

            }
        }
        public override void NotifyOther()
        {

        }


        /// <summary>
        /// Loads the shift complex by Id and turns a failed result into an exception. The base
        /// loader thread catches and logs it, leaving Data as it was.
        /// </summary>
        public override WorkShiftComplex LoadItemById(WorkShiftDto item)
        {
            var logikData = new MySchedular.Util.EventDispatcher().Dispatch(new WorkShiftEvent(WorkShiftEvent.FindComplexById) { ItemId = item.Id });
            if (logikData.Success)
            {
                return logikData.Complex;
            }
            else
            {
                throw new Exception(logikData.Msg);
            }
        }
    }
    public class ShiftPlanListItemModel : GenericListItemModel<ShiftPlanItem, ShiftPlanComplex>
    {
        /// <summary>
        /// The title goes on the first line, and start and end dates follow when present. The line
        /// break comes only after the end date, so without one the published/total count stays on
        /// the date line. A non-empty detail adds a last line.
        /// </summary>
        public override string Display
        {

            get
            {
                if (Data == null || Data.Dto == null) return "";
                var str = Data.Dto.Title + "\r\n";
                if (Data.StartDate.HasValue)
                {
                    str += MySchedular.Com.AppContext.Instance.Account.FromUtcToStrNoSec(Data.StartDate);
                }
                if (Data.EndDate.HasValue)
                {
                    str += " ~ " + MySchedular.Com.AppContext.Instance.Account.FromUtcToStrNoSec(Data.EndDate) + "\r\n";
                }
                // Shown as published over total, e.g. '3/5'.
                str += Data.Published + "/" + Data.Total;
                str += "      " + SchedulerResource.Msg_Last_Update + ":" + MySchedular.Com.AppContext.Instance.Account.FromUtcToStr(Data.Dto.LastUpdate);
                if (!String.IsNullOrEmpty(Data.Dto.Detail))
                {
                    str += "\r\n" + Data.Dto.Detail;
                }
                return str;
            }
        }
        /// <summary>
        /// Green when something is published and none remains (5 of 5), yellow when partly
        /// published (3 of 5), and grey when nothing is published (0 of 5), whatever Total is.
        /// </summary>
        public override string IconColorStr
        {
            get
            {
                if (Data == null) return GREY;
                if (Data.Published!=0 && Data.Published >= Data.Total)
                {
                    return GREEN;
                }
                if (Data.Published != 0 && Data.Published < Data.Total)
                {
                    return YELLOW;
                }                
                return GREY;
            }
        }
        public override void NotifyOther()
        {

        }


        /// <summary>
        /// Follows the same pattern as the shift loader: a failure throws and is logged by the base
        /// thread.
        /// </summary>
        public override ShiftPlanComplex LoadItemById(ShiftPlanItem item)
        {
            var logikData = new MySchedular.Util.EventDispatcher().Dispatch(new ShiftPlanEvent(ShiftPlanEvent.FindComplexById) { ItemId = item.Id });
            if (logikData.Success)
            {
                return logikData.Complex;
            }
            else
            {
                throw new Exception(logikData.Msg);
            }
        }
    }

    public class ResourceListItemModel : GenericListItemModel<ResourceInfoDto, ResourceInfoDto>
    {
        /// <summary>
        /// Shows name and number, then optional title and extra lines, then an enabled or disabled
        /// marker on its own line.
        /// </summary>
        public override string Display
        {

            get
            {
                if (Data == null) return "";
                string display = Data.NameAndNo;
                if (!String.IsNullOrEmpty(Data.Title))
                {
                    display += "\r\n" + Data.Title;
                }
                if (!String.IsNullOrEmpty(Data.Extra))
                {
                    display += "\r\n" + Data.Extra;
                }
                display += "\r\n";
                if (Data.IsActive)
                {
                    display += "(" + SchedulerResource.C_Enabled + ")";
                }
                else
                {
                    display += "(" + SchedulerResource.C_Disabled + ")";
                }
                return display;
            }
        }
        public override string IconColorStr
        {
            get
            {
                if (Data == null) return GREY;
                if (Data.IsActive)
                {
                    return GREEN;
                }
                return GREY;
            }
        }
        


        /// <summary>
        /// Builds the logo URL from the server URL, the resource Id and the connection token. The
        /// new ShortGuid in the d parameter makes every read produce a distinct URL.
        /// </summary>
        public ImageSource ItemLogo
        {
            get
            {
                if (Data != null)
                {
                    return new BitmapImage(new Uri(MySchedular.Com.AppContext.Instance.connProxy.ServerUrl + "/view/img/logo/" + Data.Id + "?token=" + MySchedular.Com.AppContext.Instance.connProxy.Token + "&d="+ ShortGuid.NewGuid()));
                }
                else
                {
                    // Without data, a packaged anonymous icon is used.
                    return new BitmapImage(new Uri("/MyScheduler;component/Images/anonymous-icon.png", UriKind.RelativeOrAbsolute));
                }
            }
        }



        /// <summary>
        /// Display order as text, or "0" when there is no data.
        /// </summary>
        public String DisplayOrder
        {
            get
            {
                if (Data != null)
                {
                    return Data.DisplayOrder.ToString();
                }
                else
                {
                    return "0";
                }
            }
        }

        /// <summary>
        /// Pass-through loader; a cached object with the same Id takes precedence unless ForceLoad
        /// is set.
        /// </summary>
        public override ResourceInfoDto LoadItemById(ResourceInfoDto item)
        {
            return item;
        }
        /// <summary>
        /// ItemLogo and DisplayOrder depend on Data, so their bindings are refreshed on every Data
        /// change.
        /// </summary>
        public override void NotifyOther()
        {
            NotifyOfPropertyChange(() => ItemLogo);
            NotifyOfPropertyChange(() => DisplayOrder);
        }
    }

    public class SaleRecordListItemModel : GenericListItemModel<SaleRecordItem, SaleRecordItem>
    {
        public override string Display
        {

            get
            {
                // Name parts below are joined as 'Last, First', with the comma added only when
                // both parts are non-blank. With only one part, that part is shown alone, and a
                // blank result shows as unknown.
                if (_data == null) return "";
                string display = "[" + Data.RecordNo.ToString() + "]" + Data.ProductName + "    " +
                    SchedulerResource.C_Date + ":" + MySchedular.Com.AppContext.Instance.Account.FromUtcToStr(Data.CreatedAt) + "\r\n" + 
                    SchedulerResource.C_QTY + ": " + Data.Qty.ToString() + "    " + SchedulerResource.Title_Sale_UnitPrice + ": " + Data.UnitPrice.ToCurrency();
                display += "\r\n" + SchedulerResource.C_CustomerName + ": ";
                // Customer details appear only for a positive customer number; otherwise 'none' is
                // shown.
                if (Data.CustNo>0)
                {
                    String custName = Data.CustLastName;
                    if (!string.IsNullOrWhiteSpace(Data.CustFirstName))
                    {
                        if (!string.IsNullOrWhiteSpace(custName))
                        {
                            custName += ", ";
                        }
                        custName += Data.CustFirstName;
                    }
                    if (string.IsNullOrWhiteSpace(custName))
                    {
                        display += SchedulerResource.C_UNKNOWN;
                    }
                    else
                    {
                        display += "["+Data.CustNo.ToString()+"]"+custName;
                    }
                } else
                {
                    display += SchedulerResource.C_None;
                }
                display += "    " + SchedulerResource.C_Resource + ": ";
                // Whether a seller is shown depends on SoldBy, but the shown name and number come
                // from the resource fields.
                if (String.IsNullOrEmpty(Data.SoldBy)) {
                    display += SchedulerResource.C_None;
                }
                else
                {
                    String resourceName = Data.ReLastName;
                    if (!string.IsNullOrWhiteSpace(Data.ReFirstName))
                    {
                        if (!string.IsNullOrWhiteSpace(resourceName))
                        {
                            resourceName += ", ";
                        }
                        resourceName += Data.ReFirstName;
                    }
                    if (string.IsNullOrWhiteSpace(resourceName))
                    {
                        display += SchedulerResource.C_UNKNOWN;
                    }
                    else
                    {
                        display += "["+ Data.ResourceNo.ToString()+"]"+ resourceName;
                    }
                }
                // An invoice line is added only when InvoiceId is not blank.
                if (!String.IsNullOrWhiteSpace(Data.InvoiceId))
                {
                    display += "\r\n" + SchedulerResource.C_Invoice + ": "+Data.InvoiceNo.ToString();
                }

                return display;
            }
        }

    
        /// <summary>
        /// Yellow while the record has no invoice id, green once it has one.
        /// </summary>
        public override string IconColorStr
        {
            get
            {
                if (Data == null) return GREY;

                if (String.IsNullOrEmpty(Data.InvoiceId))
                {
                    return YELLOW;
                }
                if (!String.IsNullOrEmpty(Data.InvoiceId))
                {
                    return GREEN;
                }
                return GREY;
            }
        }


        /// <summary>
        /// Pass-through loader; the shared cache is still checked first by Id.
        /// </summary>
        public override SaleRecordItem LoadItemById(SaleRecordItem item)
        {
            return item;
        }
        public override void NotifyOther()
        {

        }


    }

    public class InvoiceListItemModel : GenericListItemModel<InvoiceItem, InvoiceItem>
    {
        public override string Display
        {

            get
            {
                // Whether a customer part appears is decided by BillTo being non-blank. The name
                // itself comes from the customer name fields in 'Last, First' form.
                if (_data == null) return "";
                String display = SchedulerResource.C_InvoiceNo + ": " + Data.InvoiceNo.ToString()+"    ";
                display += " " + SchedulerResource.C_CustomerName + ": ";
                if (!string.IsNullOrWhiteSpace(Data.BillTo))
                {
                    String custName = Data.CustLastName;
                    if (!string.IsNullOrWhiteSpace(Data.CustFirstName))
                    {
                        if (!string.IsNullOrWhiteSpace(custName))
                        {
                            custName += ", ";
                        }
                        custName += Data.CustFirstName;
                    }
                    if (string.IsNullOrWhiteSpace(custName))
                    {
                        display += SchedulerResource.C_UNKNOWN;
                    }
                    else
                    {
                        display += "[" + Data.CustNo.ToString() + "]" + custName;
                    }
                }
                else
                {
                    display += SchedulerResource.C_None;
                }

                display += "    " + SchedulerResource.Title_Invoice_InvoiceDate + ": " + MySchedular.Com.AppContext.Instance.Account.FromUtcToStr(Data.BillingDate);
                display += "\r\n";
                display += SchedulerResource.C_Amount + ": "+ MySchedular.Com.AppContext.Instance.Account.ToCurrency(Data.Total);
                display += "  " + SchedulerResource.C_Paid + ":" + MySchedular.Com.AppContext.Instance.Account.ToCurrency(Data.Paid);
                // Balance is Total minus Paid, e.g. 100 total with 40 paid shows 60; an
                // overpayment gives a negative balance.
                display += "  " + SchedulerResource.C_Balance + ":" + MySchedular.Com.AppContext.Instance.Account.ToCurrency(Data.Total - Data.Paid);
                return display;
            }
        }


        /// <summary>
        /// Yellow while Total exceeds Paid (100 vs 40), green once paid in full or over (100 vs
        /// 100).
        /// </summary>
        public override string IconColorStr
        {
            get
            {
                if (Data == null) return GREY;

                if (Data.Total > Data.Paid)
                {
                    return YELLOW;
                }
                if (Data.Paid >= Data.Total)
                {
                    return GREEN;
                }
                return GREY;                
            }
        }


        public override InvoiceItem LoadItemById(InvoiceItem item)
        {
            return item;
        }
        public override void NotifyOther()
        {

        }


    }

    public class ProdListItemModel : GenericListItemModel<MyProductDto, MyProductDto>
    {
        /// <summary>
        /// Shows name and code, then price per unit, with the quantity and measure type joined
        /// without a space, then enabled or disabled.
        /// </summary>
        public override string Display
        {

            get
            {
                if (_data == null) return "";
                string display = Data.NameAndCode + "\r\n" + SchedulerResource.C_Price + ": " + MySchedular.Com.AppContext.Instance.Account.ToCurrency(Data.Price) +
                    " / " + SchedulerResource.C_Unit + ": " + Data.MeasureQuantity.ToString()+ Data.MeasureTypeDisplay+"\r\n";
                if (_data.IsActive)
                {
                    display += "(" + SchedulerResource.C_Enabled + ")";
                }
                else
                {
                    display += "(" + SchedulerResource.C_Disabled + ")";
                }
                return display;
            }

        }
        public override string IconColorStr
        {
            get
            {
                if (Data == null) return GREY;
                if (Data.IsActive)
                {
                    return GREEN;
                }
                return GREY;
            }
        }


        /// <summary>
        /// Pass-through loader; the shared cache is still checked first by Id.
        /// </summary>
        public override MyProductDto LoadItemById(MyProductDto item)
        {
            return item;
        }
        public override void NotifyOther()
        {

        }


    }

    public class PayMethodListItemModel : GenericListItemModel<PaymentMethodDto, PaymentMethodDto>
    {
        /// <summary>
        /// Label is shown when set, otherwise Name, followed by an enabled or disabled line.
        /// </summary>
        public override string Display
        {

            get
            {
                if (_data == null) return "";
                string display = "";
                if (String.IsNullOrEmpty(Data.Label)) {
                    display = Data.Name;
                } else
                {
                    display += Data.Label;
                }
                display += "\r\n";
                if (_data.IsEnabled)
                {
                    display += "(" + SchedulerResource.C_Enabled + ")";
                }
                else
                {
                    display += "(" + SchedulerResource.C_Disabled + ")";
                }
                return display;
            }
        }
        /// <summary>
        /// Parses the stored colour string. Missing data or any parse failure gives black rather
        /// than an exception reaching the binding.
        /// </summary>
        public Color BkColor
        {
            get
            {
                try
                {
                    if (_data == null) return new MyColor().FromStr("#000000").ToColor();
                    return new MyColor().FromStr(_data.BkColor).ToColor();
                }
                catch
                {
                    return new MyColor().FromStr("#000000").ToColor();
                }
            }
        }
        /// <summary>
        /// Enabled methods are green; disabled methods and missing data are grey.
        /// </summary>
        public override string IconColorStr
        {
            get
            {
                if (Data == null) return GREY;
                if (!Data.IsEnabled)
                {
                    return GREY;
                }

                return GREEN;
            }
        }


        public override PaymentMethodDto LoadItemById(PaymentMethodDto item)
        {
            return item;
        }
        /// <summary>
        /// BkColor is derived from Data, so its binding is refreshed on each Data change.
        /// </summary>
        public override void NotifyOther()
        {
            NotifyOfPropertyChange(() => BkColor);
        }


    }

    public class PaymentListItemModel : GenericListItemModel<PaymentItem, PaymentItem>
    {
        /// <summary>
        /// The first line holds record number, transaction type, amount and transaction date. The
        /// second holds the invoice number and, when CustId is not blank, the payer in 'Last,
        /// First' form.
        /// </summary>
        public override string Display
        {

            get
            {
                if (_data == null) return "";
                String display = "[" + Data.RecordNo.ToString() + "] ";
                display += Data.TransactionType + " " + SchedulerResource.C_Amount + ": " + MySchedular.Com.AppContext.Instance.Account.ToCurrency(Data.Amount);
                // Only the date part of the transaction is shown.
                display += "  " + SchedulerResource.Title_Payment_TransactionDate + ":" + MySchedular.Com.AppContext.Instance.Account.ToDate(Data.TransactionDate);
                display += "\r\n";
                display += SchedulerResource.C_InvoiceNo + ": " + Data.InvoiceNo.ToString();
                if (!string.IsNullOrWhiteSpace(Data.CustId))
                {
                    display += " " + SchedulerResource.Title_Payment_Paidby + ": ";
                    String custName = Data.CustLastName;
                    if (!string.IsNullOrWhiteSpace(Data.CustFirstName))
                    {
                        if (!string.IsNullOrWhiteSpace(custName))
                        {
                            custName += ", ";
                        }
                        custName += Data.CustFirstName;
                    }
                    if (string.IsNullOrWhiteSpace(custName))
                    {
                        display += SchedulerResource.C_UNKNOWN;
                    }
                    else
                    {
                        display += "[" + Data.CustNo.ToString() + "]" + custName;
                    }
                }               
                return display;
            }
        }


        /// <summary>
        /// Payments are always shown grey.
        /// </summary>
        public override string IconColorStr
        {
            get
            {
                return GREY;
            }
        }


        public override PaymentItem LoadItemById(PaymentItem item)
        {
            return item;
        }
        public override void NotifyOther()
        {

        }


    }


    /// <summary>
    /// Settings tile with a name, image path and label. Only Label raises change notices, so later
    /// changes to Name or ImageSource do not reach existing bindings.
    /// </summary>
    public class SettingItemModel : PropertyChangedBase
    {

        public string Name { get; set; }
        public string ImageSource { get; set; }


        private string _label;
        public string Label
        {
            get
            {
                return _label;
            }
            set
            {
                _label = value;
                NotifyOfPropertyChange(() => Label);
            }
        }

        public event EventHandler<EventArgs> ClickEventHandler;

        /// <summary>
        /// Raises ClickEventHandler with this tile as sender and null arguments; does nothing when
        /// there are no subscribers.
        /// </summary>
        public void OnClick()
        {
            if (ClickEventHandler != null)
            {
                ClickEventHandler(this, null);
            }
        }

    }

    public partial class SaveButton : Button
    {
        /// <summary>
        /// InitializeComponent loads the part of this partial class defined in markup.
        /// </summary>
        public SaveButton() : base()
        {
            InitializeComponent();
        }
    }


}
