/*
 * Bundles one appointment with its client, primary and secondary resources, invoice link and
 * remarks, and derives display text from them. Status display comes from StatusForDisplay, which
 * lets invoice amounts override the stored appointment status; StatusStr and the description
 * builders reuse it. Most members dereference Appt, Client and PriResource without checks, so
 * those must be filled before any text is read.
 */
using System;
using System.Collections.Generic;
using Common;
using Common.Util;
using AppResource;
using Dto;
using System.Resources;

namespace Dto
{
	/// <summary>
	/// 相关挂号清单
	/// </summary>
	[Serializable]
	public partial class ApptComplex
	{
		
		/// <summary>
		/// 挂号
		/// </summary>
		public ApptDto Appt {
			get; set;
		}
		
		/// <summary>
		/// 客户信息
		/// </summary>
		public ClientDto Client {
			get; set;
		}
		
		/// <summary>
		/// 默认服务人员
		/// </summary>
		public ResourceInfoDto PriResource {
			get; set;
		}
		
		/// <summary>
		/// 服务支持人员
		/// </summary>
		public List<ResourceInfoDto> SecResource {
			get; set;
		}
		
		/// <summary>
		/// 开票信息
		/// </summary>
		public ApptToInvoiceDto InvoiceInfo {
			get; set;
		}
		
		/// <summary>
		/// Requires InvoiceInfo to be set; a total of 100 with 40 paid gives 60.
		/// </summary>
		public decimal InvoiceBalance {
			get { return InvoiceInfo.InvoiceTotal - InvoiceInfo.InvoicePaid; }
		}
		
		public string ListItemDesc {
			get {
				return getDesc(true);
			}
		}
		
		public string ApptItemDesc {
			get {
				return getDesc(false);
			}
		}
		
		public string ApptItemDuration {
			get {
				// Counts whole minutes between start and end, so 9:00 to 10:30 gives 90 before
				// DateUtil shortens it.
				return SchedulerResource.C_Duration + ":" + DateUtil.MinuteToStrShort(Convert.ToInt32(Appt.EndTime.Subtract(Appt.StartTime).TotalMinutes));
			}
		}
		
		public string ApptItemEndTime {
			get {
				return SchedulerResource.C_EndTime + ":" + Appt.EndTime.ToString();
			}
		}
		
		
		private string getDesc(Boolean forceResourceInfo)
		{
			// A leading asterisk marks an appointment that has at least one remark.
			string desc = Remarks == null || Remarks.Count == 0 ? "" : "*";
			desc += Client.NameAndNo + "\r\n";
			
			desc += Appt.ServiceName + "\r\n";
			
			desc += "[" + Appt.ApptNo + "] " + StatusStr + "\r\n"; 
			
			// The invoice line appears only when an invoice id is linked, not merely when
			// InvoiceInfo exists.
			if(InvoiceInfo != null && !String.IsNullOrEmpty(InvoiceInfo.InvoiceId)) {
				desc += AppResource.SchedulerResource.C_Invoice + " [" + InvoiceInfo.InvoiceNo + "]\r\n";
			}
			if(!String.IsNullOrEmpty(Client.FileNo)) {
				desc += "[" + this.Client.FileNo +"] ";
			}
			desc += this.Client.ContactStr + "\r\n";
			desc += this.Appt.StartTime + " ~ " + this.Appt.EndTime + "\r\n";
			// With forceResourceInfo the provider line is always written, with secondary names
			// after the primary; otherwise it appears only when there is at least one secondary
			// resource.
			if(forceResourceInfo) {
				desc += SchedulerResource.C_ProvidedBy + ": " + this.PriResource.Name;
				if(SecResource != null) {
					foreach(ResourceInfoDto r in SecResource) {
						desc += " , " + r.Name;
					}
				}
			} else {
				if(SecResource != null && SecResource.Count > 0) {
					desc += SchedulerResource.C_ProvidedBy + ": "  + this.PriResource.Name;
					foreach(ResourceInfoDto r in SecResource) {
						desc += " , " + r.Name;
					}
				}
			}
			
			if(!String.IsNullOrEmpty(this.Appt.Remark)) {
				desc+= "\r\n" + SchedulerResource.C_Remark + ":" + this.Appt.Remark;
			}
			return desc;
		}
		
		/// <summary>
		/// Only a displayed ChargeNotAll status with invoice data appends the unpaid amount. For example, a total of
		/// 100 with 30 paid shows as 70 in local currency.
		/// </summary>
		public string StatusStr {
			get {
				if(InvoiceInfo != null && StatusForDisplay.Equals(ApptStatus.ChargeNotAll)) {
					return ConstantUtil.getApptStatusString(StatusForDisplay) + " (" + String.Format("{0:c}",(InvoiceInfo.InvoiceTotal - InvoiceInfo.InvoicePaid)) + ")";
				} else {
					return ConstantUtil.getApptStatusString(StatusForDisplay);
				}
			}
		}
		
		public ApptStatus StatusForDisplay {
			get {
				// Without a linked invoice id the stored status is shown. After that the amounts
				// decide, in this order: equal amounts give Paid (including 0 of 0), nothing paid
				// gives Billed, underpaid gives ChargeNotAll and overpaid gives ChargeOver. For
				// example, a total of 100 with 0 paid is Billed, with 30 paid is ChargeNotAll, and
				// with 120 paid is ChargeOver.
				if(InvoiceInfo == null || String.IsNullOrEmpty(InvoiceInfo.InvoiceId)) {
					return this.Appt.Status;
				}
				if(InvoiceInfo.InvoiceTotal == InvoiceInfo.InvoicePaid) {
					return ApptStatus.Paid;
				}
				
				if(InvoiceInfo.InvoicePaid == 0) {
					return ApptStatus.Billed;
				}
				
				if(InvoiceInfo.InvoiceTotal > InvoiceInfo.InvoicePaid) {
					return ApptStatus.ChargeNotAll;
				}
				
				if(InvoiceInfo.InvoiceTotal < InvoiceInfo.InvoicePaid) {
					return ApptStatus.ChargeOver;
				}
				return ApptStatus.New;
			}
		}
		
		public string StatusForDisplayLabel {
			get {
				return ConstantUtil.getApptStatusString(StatusForDisplay);
			}
		}
		
		public string ApptWithNo {
			get {
				// Number 0 is treated as an unsaved appointment and gets the new-appointment
				// label.
				if(this.Appt.ApptNo == 0) {
					return AppResource.SchedulerResource.Msg_New_Appt + ": " + this.Appt.ApptNo;
				}
				return AppResource.SchedulerResource.C_ApptNo + ": " + this.Appt.ApptNo;
			}
		}
		
		public IList<MyCommentDto> Remarks {
			get;set;
		}
		
		public Boolean containResource(string resourceId)
		{
			if(resourceId == null) {
				return false;
			}
			
			// Requires PriResource to be set.
			if(PriResource.Id.Equals(resourceId)) {
				return true;
			}
			
			// Secondary ids are matched by a substring test on the comma-separated string, not by
			// splitting it.
			if(Appt.SecResourceId != null && Appt.SecResourceId.Contains(resourceId)) {
				return true;
			}
			return false;
		}
		
		public string Desc()
		{
			// Short text made of the status enum name, the client name, short start and end times,
			// and the service name.
			return
				Appt.Status + "\r\n" +
				Client.Name + " \r\n" +
				Appt.StartTime.ToShortTimeString() +
				" ~ " +
				Appt.EndTime.ToShortTimeString() +
				"\r\n" +
				Appt.ServiceName;
		}
	}
}
