using AppResource;
using Common;
using Common.Util;
using System;
using System.Collections.Generic;

namespace Dto {
	/// <summary>
	/// Appt data to be sent over http request.
	/// </summary>
	[Serializable]
	public class ApptItem
		: IdentifiableDto , ie.CsvItem
	{
		public int ApptNo { get; set; }
    public string ResourceId { get; set; }
    public string ClientId { get; set; }
		public string ClientName { get; set; }
		/// <summary>
		/// For display purpose
		/// </summary>
		public string ClientStr { get; set; }	
		/// <summary>
		/// for display only
		/// </summary>
		public string ClientContactStr { get; set; }

		/// <summary>
		/// Service associated with this appt
		/// </summary>
		public string ServiceId{ get; set; }
		public string ServiceName { get; set; }
		
		/// <summary>
		/// Expected service fee
		/// </summary>
		public decimal Fee { get; set; }
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }
    /// <summary>
    /// status
    /// </summary>
    public ApptStatus Status { get; set; }
		/// <summary>
		/// some information about the client, usually give some hint when client walk-in.
		/// </summary>
		public string Remark { get; set; }
		/// <summary>
		/// id of invoice created when closing appt.
		/// </summary>
		public string InvoiceId { get; set; }
		/// <summary>
		/// invoice #
		/// </summary>
		public int InvoiceNo { get; set; }
    /// <summary>
    /// total fee on invoice
    /// </summary>
    public decimal InvoiceTotal { get; set; }
    /// <summary>
    /// invoice amount paid
    /// </summary>
    public decimal Paid { get; set; }
    /// <summary>
    /// datetime when closing appt.
    /// </summary>
    public DateTime? CloseAt { get; set; }

    public string ProvidedBy { get; set; }

    /// <summary>
    /// assist resource
    /// </summary>
    public string SecResourceId { get; set; }
    public string AssitBy { get; set; }

    /// <summary>
    /// store information about the client when booked this appt.
    /// </summary>
    public string CustNote { get; set; }
    public string CustFileNo { get; set; }
		public string VenderId { get; set; }
		public string VenderName { get; set; }
		public string Summary { get; set; }
		public string WeOpenId { get; set; }
		public string CellPhone { get; set; }

    /// <summary>
    /// for case of group appt.
    /// </summary>
    public ApptToInvoiceDto InvoiceInfo { get; set; }
    
    /// <summary>
    /// A group appointment (InvoiceInfo set) takes its balance from the shared invoice. Otherwise
    /// it is InvoiceTotal minus Paid, for example 100 - 40 = 60. A negative value means overpaid.
    /// </summary>
    public decimal InvoiceBalance
    {
      get {
        if (InvoiceInfo != null) {
          return InvoiceInfo.Balance;
        } else {
          return InvoiceTotal-Paid;
        }
      }
    }
		
    /// <summary>
    /// Show only remark, cust info, serv name
    /// </summary>
    public string ListItemDesc
    {
			get {
        return getDesc(true);
      }
    }

    public string ApptItemDuration
    {
      get {
        // Convert.ToInt32 rounds the minutes to nearest, ties to even. A 90-minute span is passed
        // as 90.
        return SchedulerResource.C_Duration+":"+DateUtil.MinuteToStrShort(System.Convert.ToInt32((EndTime - StartTime).TotalMinutes));
      }
    }

    public string ApptItemEndTime
    {
      get {
        return SchedulerResource.C_EndTime + ":" + EndTime.ToString();
      }
    }

    /// <summary>
    /// Construct the full information about this appt: time, customer, service, invoice, resource
    /// </summary>
    public string ApptItemDesc {
			get{
				return getDesc(false);
			}
		}

    /// <summary>
    /// With forceResourceInfo true the provider line is always written. With false it is written
    /// only when an assistant is set. A leading "*" marks that a Remark exists.
    /// </summary>
    private string getDesc(bool forceResourceInfo)
    {
      string str = string.IsNullOrEmpty(Remark)?"":"*";

      str += ClientStr+"\r\n";
      str += ServiceName + "\r\n";
			str += "["+ApptNo.ToString()+"] "+StatusStr+"\r\n";

				// A single appointment reads its own invoice fields, and a group appointment reads
				// InvoiceInfo.
				if (InvoiceInfo == null)// A single appt
				{
					if (!string.IsNullOrEmpty(InvoiceId)) {
						str += SchedulerResource.C_Invoice + " [" + InvoiceNo.ToString() + "]\r\n";
					}
				}
				else if (!string.IsNullOrEmpty(InvoiceInfo.InvoiceId)) {
					str += SchedulerResource.C_Invoice + " [" + InvoiceInfo.InvoiceNo.ToString() + "]\r\n";
				}

      if (!string.IsNullOrEmpty(CustFileNo)) {
        str += "[" + CustFileNo + "] ";
      }
      
      // The contact text follows the bracketed file number on the same line.
      str += ClientContactStr+"\r\n";
      str += StartTime.ToString() + " ~ " + EndTime.ToString() + "\r\n";
      if (forceResourceInfo) {
        str += SchedulerResource.C_ProvidedBy+": " + ProvidedBy;
				if (!string.IsNullOrEmpty(SecResourceId)) {
					str += " , " + AssitBy;
				}
			}else{
        if (!string.IsNullOrEmpty(SecResourceId)) {
          str += SchedulerResource.C_ProvidedBy+": " + ProvidedBy;
				  str += " , " + AssitBy;
			  }
      }

      if (!string.IsNullOrEmpty(Remark)) {
        str += "\r\n"+SchedulerResource.C_Remark+":" + Remark;
      }

      return str;
    }

    /// <summary>
    /// Status , append balance if have invoice
    /// </summary>
    public string StatusStr
    {
      get {
        // The balance is appended only when the stored Status is PARTIALLY_PAID. It is formatted
        // with "{0:c}" in the current culture's currency.
        if (this.Status.Equals(ApptStatus.PARTIALLY_PAID)) {
          return ConstantUtil.getApptStatusString(this.StatusForDisplay) + " (" + String.Format("{0:c}", InvoiceBalance) + ")";
        }

        return ConstantUtil.getApptStatusString(this.StatusForDisplay);
      }
    }

		/// <summary>
		/// With no invoice on either the appointment or InvoiceInfo, the stored Status passes
		/// through. Otherwise the status comes from the money. A zero balance is tested first, so a
		/// zero-total invoice counts as fully paid even with nothing paid.
		/// </summary>
		public Common.ApptStatus StatusForDisplay
		{
			get {
				if (InvoiceId == null) {
          if (InvoiceInfo == null || string.IsNullOrEmpty(InvoiceInfo.InvoiceId)) {
            return Status;
          }
				}

        if (InvoiceBalance == decimal.Zero)
        {
          return ApptStatus.FULLY_PAID;
        }
        //current status is PENDING_PAYMENT
        else if (Paid == decimal.Zero && (InvoiceInfo == null || InvoiceInfo.InvoicePaid == decimal.Zero))
        {
          return ApptStatus.PENDING_PAYMENT;
        }
        else if (InvoiceBalance>decimal.Zero)
        {
          return ApptStatus.PARTIALLY_PAID;
        }
        else if (InvoiceBalance < decimal.Zero)
        {
          return ApptStatus.OVER_PAID;
        }

        return ApptStatus.UNKNOWN;
			}
		}

		/// <summary>
		/// Appt status as a display friendly displayString
		/// </summary>
		public string StatusForDisplayLabel
		{
			get {
				return ConstantUtil.getApptStatusString(this.StatusForDisplay);
			}
		}

		public string ApptWithNo
		{
			get {
				// ApptNo 0 gets the new-appointment label, followed by the number 0.
				if (ApptNo == 0) {
					return SchedulerResource.Msg_New_Appt + ": " + ApptNo.ToString();
				} else {
					return SchedulerResource.C_ApptNo + ": " + ApptNo.ToString();
				}
			}
		}

    public IList<string> GetCsvHeader()
    {
      // Eight columns in the same order as ToCsvRow.
      return new List<string>(){ SchedulerResource.C_ApptNo, SchedulerResource.Title_Sale_ServiceTime,
			  SchedulerResource.C_Status ,SchedulerResource.C_Customer, SchedulerResource.C_Contact,SchedulerResource.Report_DailyDetail_ServiceFee,
        SchedulerResource.C_Fee,
        SchedulerResource.Report_DailyDetail_ResourceRate
      };
    }

    public IList<string> ToCsvRow()
    {
      IList<string> row = new List<string>();
      row.Add(ApptNo.ToString());
			row.Add(StartTime.ToString() +" ~ "+EndTime.ToString());
      row.Add(StatusStr);
      row.Add(ClientStr);
      row.Add(ClientContactStr);
      // Service and remark share one column, joined by a colon.
      row.Add(ServiceName + ":" + Remark);
      row.Add(Fee.ToString());
			string prov = ProvidedBy;
			if (!string.IsNullOrEmpty(SecResourceId)) {
				// The assistant goes into the same provider column after an assist tag.
				prov += " [" + SchedulerResource.C_Assist + "]" + AssitBy;
			}
      row.Add(prov);
      return row;
    }

		/// <summary>
		/// A null resourceId returns false. ResourceId is compared by equality and must not be
		/// null. SecResourceId is tested with substring Contains, not equality.
		/// </summary>
		public bool containResource(string resourceId){
			if (resourceId == null) {
				return false;
			}

			if (ResourceId.Equals(resourceId)) {
				return true;
			}else if (SecResourceId !=null && SecResourceId.Contains(resourceId)){
        return true;
      }
			return false;
		}

    /// <summary>
    /// Client unknown
    /// </summary>
    public string Desc()
    {
      // Text for an appointment without a known client, using short times.
      return this.Status.ToString() + "\r\n" + SchedulerResource.Msg_Appt_UnknownClient + " \r\n" + StartTime.ToShortTimeString() + " ~ " + EndTime.ToShortTimeString() + "\r\n" + ServiceName;
    }
  }
}
