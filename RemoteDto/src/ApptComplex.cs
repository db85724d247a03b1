/*
 * Bundles an appointment with its client, resources, location and invoice link, and derives
 * display text from them. The shown status comes from the invoice totals once an invoice is
 * linked, and falls back to the appointment's own status otherwise. The balance, duration, number
 * and resource checks read Appt, InvoiceInfo or PriResource directly, so those must be set before
 * these members are used.
 */
using AppResource;
using Common;
using Common.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RemoteDto
{
    /// <summary>
    /// An appointment bundled with its client, resources and invoice link; its Id mirrors the
    /// appointment's Id.
    /// </summary>
    [Serializable]
    public class ApptComplex : IdentifiableDto
    {
        #region required
        private ApptDto _appt;
        /// <summary>
        /// Setting the appointment also sets Id to its Id; setting null keeps the previous Id.
        /// </summary>
        public ApptDto Appt
        {
            get
            {
                return this._appt;
            }
            set
            {
                this._appt = value;
                if (this._appt != null)
                {
                    this.Id = this._appt.Id;
                }
            }
        }
        public ClientDto Client { get; set; }
        public ResourceInfoDto PriResource { get; set; }
        public List<ResourceInfoDto> SecResource { get; set; }
        public ApptToInvoiceDto InvoiceInfo { get; set; }
        /// <summary>
        /// The location (vender) the appointment is at, the one named by Appt.VenderId.
        /// </summary>
        public VenderCfgDto Location { get; set; }
        #endregion

        #region Json Ignore
        [JsonIgnore]
        public Decimal InvoiceBalance
        {
            get
            {
                // Same total-minus-paid as ApptToInvoiceDto.Balance; needs InvoiceInfo set, and
                // goes negative when more was paid than billed.
                return InvoiceInfo.InvoiceTotal - InvoiceInfo.InvoicePaid;
            }
        }

        [JsonIgnore]
        public String ApptItemDuration
        {
            get
            {
                // The span between start and end is rounded to the nearest whole minute by
                // Convert.ToInt32 before formatting, so a 90-minute span passes 90.
                return SchedulerResource.C_Duration + ":" + DateUtil.MinuteToStrShort(Convert.ToInt32((Appt.EndTime - Appt.StartTime).TotalMinutes));
            }
        }

        [JsonIgnore]
        public String StatusStr
        {
            get
            {
                // Only the paying state carries the outstanding amount, formatted as currency in
                // the current culture; total 100 with 40 paid appends 60.00 with the culture's
                // symbol in parentheses.
                if (StatusForDisplay.Equals(ApptStatus.PAYING))
                {
                    return ConstantUtil.getApptStatusString(StatusForDisplay)
                        + " (" + string.Format("{0:c}", InvoiceInfo.InvoiceTotal - InvoiceInfo.InvoicePaid) + ")";
                }
                else
                {
                    return ConstantUtil.getApptStatusString(StatusForDisplay);
                }
            }
        }
        [JsonIgnore]
        public ApptStatus StatusForDisplay
        {
            get
            {
                // No linked invoice, or one with an empty id, means the appointment's stored
                // status is shown unchanged.
                if (InvoiceInfo == null || String.IsNullOrEmpty(InvoiceInfo.InvoiceId))
                {
                    return Appt.Status;
                }
                // Order matters: equal amounts win first, so 0 billed with 0 paid counts as
                // finished, and nothing paid shows invoiced before the paying check is reached.
                // With total 100: paid 100 gives finished, 0 invoiced, 40 paying, 120 overpaid.
                if (InvoiceInfo.InvoiceTotal == InvoiceInfo.InvoicePaid)
                {
                    return ApptStatus.FINISHED;
                }
                else if (InvoiceInfo.InvoicePaid == 0)
                {
                    return ApptStatus.INVOICED;
                }
                else if (InvoiceInfo.InvoiceTotal > InvoiceInfo.InvoicePaid)
                {
                    return ApptStatus.PAYING;
                }
                else if (InvoiceInfo.InvoiceTotal < InvoiceInfo.InvoicePaid)
                {
                    return ApptStatus.OVERPAID;
                }
                else
                {
                    return ApptStatus.BOOKED;
                }
            }
        }
        [JsonIgnore]
        public string StatusForDisplayLabel
        {
            get
            {
                return ConstantUtil.getApptStatusString(StatusForDisplay);
            }
        }

        [JsonIgnore]
        public String ApptWithNo
        {
            get
            {
                // An unnumbered appointment (number 0) gets the new-appointment label; either way
                // the number itself is appended.
                if (Appt.ApptNo == 0)
                {
                    return SchedulerResource.Msg_New_Appt + ": " + Appt.ApptNo.ToString();
                }
                else
                {
                    return SchedulerResource.C_ApptNo + ": " + Appt.ApptNo.ToString();
                }
            }
        }
        #endregion

        #region Require by Client Summary
        public IList<MyCommentDto> Remarks { get; set; }
        public string ListDesc { get; set; }
        #endregion

        #region non-json
        public Boolean containResource(String resourceId)
        {
            // The primary match reads PriResource.Id, so PriResource must be set; secondary ids
            // are checked with a substring test on the comma-joined Appt.SecResourceId text, not
            // on split ids as ApptDto.ResourceIds does.
            if (resourceId == null) return false;
            if (PriResource.Id.Equals(resourceId))
            {
                return true;
            }
            if (Appt.SecResourceId != null && Appt.SecResourceId.Contains(resourceId))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
