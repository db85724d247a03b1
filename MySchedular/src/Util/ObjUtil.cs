/*
 * Static converters turn appointment and resource DTOs into the calendar's Appointment and Column
 * objects, taking colours, tooltips and lock state from the application settings held in
 * AppContext. Both appointment converters choose the background through StatusToColor, which maps
 * groups of statuses to configured colour strings. Their tooltips depend on the ApptToolTip
 * setting, where APPTNOTE, CUSTNOTE and APPTFULL choose the remarks, the customer note or the full
 * description. The appointment converters keep the source DTO on the result's Data.
 */
using AppResource;
using Common;
using Common.Util;
using Dto;
using MySchedular.Com;
using Quavovik.MyCalendar.Common;
using System;
using System.Collections.Generic;

namespace MySchedular.Util
{
    public class ObjUtil
    {
        /// <summary>
        /// 将 ApptComplex 转成 Appointment
        /// </summary>
        public static Appointment DtoToAppt(ApptComplex dto)
        {
           
            // Times, column and location come from the nested Appt, while both colour and Status
            // use StatusForDisplay.
            Appointment appt = new Appointment();
            appt.StartTime = dto.Appt.StartTime;
            appt.EndTime = dto.Appt.EndTime;
            appt.ColumnId = dto.Appt.ResourceId;
            appt.LocationId = dto.Appt.VenderId;
            appt.Id = dto.Appt.Id;

            appt.BkColor = ObjUtil.StatusToColor(dto.StatusForDisplay).ToColor();

            appt.Desc = dto.ApptItemDesc;
            appt.ListDesc = dto.ListItemDesc;
            appt.Status = dto.StatusForDisplay;
            // By default the tooltip is the end-time text, a remark heading, and then each remark
            // message on its own line; a null remark list leaves just the heading.
            appt.ToolTip = dto.ApptItemEndTime + "\r\n";
            appt.ToolTip = appt.ToolTip + SchedulerResource.C_Remark + ":\r\n";
            if (dto.Remarks != null)
            {
                foreach (MyCommentDto textRem in dto.Remarks)
                {
                    appt.ToolTip = appt.ToolTip + textRem.Msg + "\r\n";
                }
            }
            // An unset or APPTNOTE setting keeps the remark tooltip. CUSTNOTE replaces it with the
            // client's notes and APPTFULL with the item description, and any other value leaves it
            // as built. The setting is read again for each comparison.
            if (AppContext.Instance.appCfg.getValue(SettingKey.ApptToolTip) != null && !AppContext.Instance.appCfg.getValue(SettingKey.ApptToolTip).Equals("APPTNOTE"))
            {
                if (AppContext.Instance.appCfg.getValue(SettingKey.ApptToolTip).Equals("CUSTNOTE"))
                {
                    appt.ToolTip = dto.ApptItemEndTime + "\r\n" + SchedulerResource.C_CustNote + ":\r\n" + dto.Client.Notes;
                }
                else if (AppContext.Instance.appCfg.getValue(SettingKey.ApptToolTip).Equals("APPTFULL"))
                {
                    appt.ToolTip = dto.ApptItemEndTime + "\r\n" + dto.ApptItemDesc;
                }
            }
            appt.Data = dto;
            // Any linked invoice with a positive number marks the appointment as invoiced.
            appt.HasInvoice = dto.InvoiceInfo != null && dto.InvoiceInfo.InvoiceNo > 0;
            // Only booked and checked-in appointments stay editable; every other status locks the
            // entry.
            appt.IsReadOnly = !dto.Appt.Status.Equals(ApptStatus.BOOKED) && !dto.Appt.Status.Equals(ApptStatus.CHECKED);

            return appt;
        }

        public static Appointment DtoToAppt(ApptItem dto)
        {

            // Unlike the complex overload, Status is the item's own status, while the colour still
            // follows StatusForDisplay.
            Appointment appt = new Appointment();
            appt.StartTime = dto.StartTime;
            appt.EndTime = dto.EndTime;
            appt.ColumnId = dto.ResourceId;
            appt.LocationId = dto.VenderId;
            appt.Id = dto.Id;

            appt.BkColor = ObjUtil.StatusToColor(dto.StatusForDisplay).ToColor();

            appt.Desc = dto.ApptItemDesc;
            appt.ListDesc = dto.ListItemDesc;
            appt.Status = dto.Status;
            appt.ToolTip = dto.ApptItemEndTime+"\r\n";
            appt.ToolTip = appt.ToolTip + SchedulerResource.C_Remark + ":\r\n" + dto.Remark;

            // Whenever the setting exists, the tooltip is rebuilt from the end-time line alone. An
            // unrecognised value therefore leaves only that line, while an unset setting keeps the
            // remark tooltip built above.
            if (AppContext.Instance.appCfg.getValue(SettingKey.ApptToolTip) != null)
            {
                appt.ToolTip = dto.ApptItemEndTime + "\r\n";
                if (AppContext.Instance.appCfg.getValue(SettingKey.ApptToolTip).Equals("APPTNOTE"))
                {
                    appt.ToolTip = appt.ToolTip + SchedulerResource.C_Remark + ":\r\n" + dto.Remark;
                }
                else if(AppContext.Instance.appCfg.getValue(SettingKey.ApptToolTip).Equals("CUSTNOTE"))
                {
                    appt.ToolTip = appt.ToolTip + SchedulerResource.C_CustNote + ":\r\n" + dto.CustNote;
                }
                else if(AppContext.Instance.appCfg.getValue(SettingKey.ApptToolTip).Equals("APPTFULL"))
                {
                    // APPTFULL appends the description directly after the end-time line.
                    appt.ToolTip += dto.ApptItemDesc;
                }
            }
            
            appt.Data = dto;

            // Either the item's own invoice number or a linked invoice with a positive number
            // counts.
            appt.HasInvoice = dto.InvoiceNo>0 ||( dto.InvoiceInfo != null && dto.InvoiceInfo.InvoiceNo > 0 );
            // The raw Status, not the display status, decides locking: only booked or checked-in
            // items stay editable.
            appt.IsReadOnly = !dto.Status.Equals(ApptStatus.BOOKED) && !dto.Status.Equals(ApptStatus.CHECKED);

            return appt;
        }

        public static Column ResoruceToColumn(String venderId, ResourceInfoDto dto)
        {
            Column column = new Column();
            column.Id = dto.Id;
            column.LocationId = venderId;
            column.DisplayOrder = dto.DisplayOrder;
            // The description shows the name and the title on two lines.
            column.Desc = dto.Name+"\r\n"+ dto.Title;
            // The column colour is parsed from the ResourceColumnBkColor setting and falls back to
            // white when the setting is unset.
            column.BkColor = (AppContext.Instance.appCfg.getValue(SettingKey.ResourceColumnBkColor) == null) ? System.Windows.Media.Colors.White : new MyColor().FromStr(AppContext.Instance.appCfg.getValue(SettingKey.ResourceColumnBkColor)).ToColor();
            column.WorkingHours = new List<WorkHour>();
            column.Abs = new List<WorkHour>();
            column.Title = dto.Title;

            if (dto.WorkAbs!=null)
            {
                foreach (WorkSpan span in dto.WorkAbs)
                {
                    column.Abs.Add(new WorkHour() { Title = span.Title, WorkStart = span.From, WorkEnd = span.To });
                }
            }

            // A resource with a null or empty shift list gets no working hours, and its
            // DisplayOrder is offset by 1024: order 3 becomes 1027, above any order under 1024
            // that was not offset.
            if (dto.WorkShift != null && dto.WorkShift.Count > 0)
            {
                foreach (WorkSpan span in dto.WorkShift)
                {
                    column.WorkingHours.Add(new WorkHour() { Title = span.Title, WorkStart = span.From, WorkEnd = span.To });
                    
                }
            }
            else
            {
                column.DisplayOrder = dto.DisplayOrder + 1024;
            }

            return column;
        }

        public static Column ResoruceToColumn(ResourceInfoDto dto, String locationId)
        {
            // Same mapping as the other overload with the parameters in reverse order, except that
            // the display order is never offset.
            Column column = new Column();
            column.Id = dto.Id;
            column.LocationId = locationId;
            column.DisplayOrder = dto.DisplayOrder;
            column.Desc = dto.Name+"\r\n"+ dto.Title;
            column.BkColor = (AppContext.Instance.appCfg.getValue(SettingKey.ResourceColumnBkColor) == null) ? System.Windows.Media.Colors.White : new MyColor().FromStr(AppContext.Instance.appCfg.getValue(SettingKey.ResourceColumnBkColor)).ToColor();
            column.WorkingHours = new List<WorkHour>();
            column.Title = dto.Title;
            column.Abs = new List<WorkHour>();
            if (dto.WorkAbs != null)
            {
                foreach (WorkSpan span in dto.WorkAbs)
                {
                    column.Abs.Add(new WorkHour() { Title = span.Title, WorkStart = span.From, WorkEnd = span.To });
                }
            }
            // WorkShift is read without a null check here; an empty list just leaves no working
            // hours.
            foreach (WorkSpan span in dto.WorkShift)
            {
                column.WorkingHours.Add(new WorkHour() { Title = span.Title, WorkStart = span.From, WorkEnd = span.To });
            }


            return column;
        }

        /// <summary>
        /// Reads the colour of the status's kind from the settings the calendar's legend shows:
        /// booked, checked in, closed, billed, paid (over paid too), with a balance, cancelled.
        /// </summary>
        public static MyColor StatusToColor(ApptStatus status)
        {
            // Starts from a default MyColor and fills it from the setting string of the first
            // matching group; for example, PARTIALLY_PAID reads APPT_HAS_BALANCE_COLOR.
            MyColor ret = new MyColor();

            if (status.Equals(ApptStatus.BOOKED))
            {
                ret.FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_NEW_COLOR));
                return ret;
            }
            else if (status.Equals(ApptStatus.CHECKED))
            {
                ret.FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_CHECKED_IN_COLOR));
                return ret;
            }
            else if (status.Equals(ApptStatus.CLOSED))
            {
                ret.FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_CLOSED_COLOR));
                return ret;
            }
            else if (status.Equals(ApptStatus.Billed) || status.Equals(ApptStatus.PENDING_PAYMENT))
            {
                ret.FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_BILLED_COLOR));
                return ret;
            }
            else if (status.Equals(ApptStatus.Paid) || status.Equals(ApptStatus.FULLY_PAID) || status.Equals(ApptStatus.ChargeOver) || status.Equals(ApptStatus.OVER_PAID))
            {
                ret.FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_PAID_COLOR));
                return ret;
            }
            else if (status.Equals(ApptStatus.ChargeNotAll) || status.Equals(ApptStatus.PARTIALLY_PAID))
            {
                ret.FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_HAS_BALANCE_COLOR));
                return ret;
            }
            else if (status.Equals(ApptStatus.CANCELLED))
            {
                ret.FromStr(AppContext.Instance.appCfg.getValue(SettingKey.APPT_CANCELLED_COLOR));
                return ret;
            }

            // Any other status is drawn in the default colour.
            return ret;
        }
    }
}
