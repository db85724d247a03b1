/*
 * Presents one appointment as a list entry. The base class loads an ApptComplex for the assigned
 * ApptItem through the event dispatcher. This class turns that complex into a multi-line text
 * summary and a status colour read from configuration. Cfg must be set before IconColorStr returns
 * anything other than grey.
 */
using AppResource;
using Common;
using Common.Util;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using RemoteDto;
using System;

namespace MySchedular.Other
{
    public class ApptListItemModel : GenericListItemModel<ApptItem, ApptComplex>
    {
        /// <summary>
        /// Builds six CRLF-separated lines: number and status, start–end times converted from UTC
        /// by the account, service with fee, then customer, location and main resource. A missing
        /// client, location or resource leaves an empty value after its label, and a null Data or
        /// Appt gives an empty string.
        /// </summary>
        public override string Display
        {
            get
            {
                if (Data == null) return "";
                if (Data.Appt == null) return "";
                return
                    "#" + Data.Appt.ApptNo + "  " +
                    Data.StatusStr +
                    "\r\n" +
                    MySchedular.Com.AppContext.Instance.Account.FromUtcToStrNoSec(Data.Appt.StartTime) + " - " + MySchedular.Com.AppContext.Instance.Account.FromUtcToStrNoSec(Data.Appt.EndTime) +
                    "\r\n" +
                    Data.Appt.ServiceName + "    " + MySchedular.Com.AppContext.Instance.Account.ToCurrency(Data.Appt?.Fee??0) +

                    "\r\n" +
                    SchedulerResource.C_Customer + ": " + Data.Client?.NameAndNo +
                    "\r\n" +
                    SchedulerResource.C_Location + ": " + Data.Location?.Name +
                    "\r\n" +
                    SchedulerResource.C_Resource + ": " + Data.PriResource?.NameAndNo;
            }
        }

        /// <summary>
        /// Holds the per-status colour settings; while it is null, every item is grey.
        /// </summary>
        public AppCfgDto Cfg { get; set; }
        /// <summary>
        /// Maps the displayed status to a configured colour string. Rescheduled reuses the
        /// cancelled colour, and any status not listed here falls back to GREY.
        /// </summary>
        public override string IconColorStr
        {
            get
            {
                if (Data == null) return GREY;
                if (Data.Appt == null) return GREY;
                if (Cfg == null) return GREY;
                if (Data.StatusForDisplay == ApptStatus.Confirmed)
                {
                    return Cfg.getValue(SettingKey.STATUS_COLOR__CONFIRMED);
                }
                else if (Data.StatusForDisplay == ApptStatus.ConfirmedByCust)
                {
                    return Cfg.getValue(SettingKey.STATUS_COLOR__CONFIRMED_BY_CUST);
                }
                else if (Data.StatusForDisplay == ApptStatus.Requested)
                {
                    return Cfg.getValue(SettingKey.STATUS_COLOR__REQUESTED);
                }
                else if (Data.StatusForDisplay == ApptStatus.RequestedByCust)
                {
                    return Cfg.getValue(SettingKey.STATUS_COLOR__REQUESTED_BY_CUST);
                }
                else if (Data.StatusForDisplay == ApptStatus.Pending)
                {
                    return Cfg.getValue(SettingKey.STATUS_COLOR__PENDING);
                }
                else if (Data.StatusForDisplay == ApptStatus.CancelledByCust)
                {
                    return Cfg.getValue(SettingKey.STATUS_COLOR__CANCELLED_BY_CUST);
                }
                else if (Data.StatusForDisplay == ApptStatus.Cancelled)
                {
                    return Cfg.getValue(SettingKey.STATUS_COLOR__CANCELLED);
                }
                else if (Data.StatusForDisplay == ApptStatus.Rescheduled)
                {
                    return Cfg.getValue(SettingKey.STATUS_COLOR__CANCELLED);
                }
                else
                {
                    return GREY;
                }

            }
        }
        public override void NotifyOther()
        {

        }
        /// <summary>
        /// Fetches the complex by the Id of the Item property. On an unsuccessful result it logs an
        /// error and still returns whatever complex the result carries, so Data is set to that
        /// value or to null.
        /// </summary>
        public override ApptComplex LoadItemById(ApptItem item)
        {
            var logikData = new MySchedular.Util.EventDispatcher().Dispatch(new ReaderEvent(ReaderEvent.GetApptComplex) { Id = Item.Id });
            if (!logikData.Success)
            {
                AppUtil.Log(LogLevel.Error, "读取Appt不成功：" + logikData + " " + logikData.Msg, "ApptRefresher - " + Item.Id);
            }
            return logikData.ApptComplexItem;
        }
    }


}
