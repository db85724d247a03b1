/*
 * Record of one notification sent to a recipient about an appointment or invoice. It holds sender
 * and recipient details, content, an optional iCal payload, the vendor and the send outcome.
 */
using System;
using System.Xml.Serialization;
using Common;
using AppResource;

namespace Dto
{
	/// <summary>
	/// 系统提醒消息
	/// </summary>
	[Serializable]
	public partial class BasicMessage: IdentifiableDto {
		/// <summary>
		/// normally client Id
		/// </summary>
		public string SourceId {
			get;set;
		}
		
		public string DestId {
			get;set;
		}
		
		/// <summary>
		/// AppointmentId OR InvoiceId
		/// </summary>
		public string DomainId {
			get;set;
		}
		
		/// <summary>
		/// Appointment/Invoice
		/// </summary>
		public string DomainType {
			get;set;
		}
		
		public NotifyEventType EventType {
			get;set;
		}
		
		public string FromName {
			get;set;
		}
		
		public string From {
			get;set;
		}
		
		public string ToName {
			get;set;
		}
		
		public string To {
			get;set;
		}
		
		public string ReplyTo {
			get;set;
		}
		
		public string Title{
			get;set;
		}
		
		public string Content{
			get;set;
		}
		
		public DateTime TimeStamp{
			get;set;
		}
		
		public NotifyType MsgType{
			get;set;
		}
		
		public string ICal {
			get;set;
		}
		
		public string VenderId {
			get;set;
		}
		
		public string VenderName {
			get;set;
		}
		
		public bool IsSuccess {
			get;set;
		}
		
		public string SendResult {
			get;set;
		}
		
		/// <summary>
		/// Builds a Chinese summary: a send-failed prefix when IsSuccess is false, then an email
		/// label for Email and an SMS label for every other NotifyType. The event kind follows:
		/// appointment details, cancellation, a reminder for MsgPush, or an unknown label for any
		/// other event.
		/// </summary>
		public string ToDesc {
			get {
				string mtype = IsSuccess ?"" : "[发送失败] ";
				if(MsgType.Equals(NotifyType.Email)) {
					mtype += "邮件通知: ";
				} else {
					mtype += "短信通知: ";
				}
				
				if(EventType.Equals(NotifyEventType.ApptDetail)) {
					mtype += "预约详情";
				} else if(EventType.Equals(NotifyEventType.ApptCancel)) {
					mtype += "预约取消";
				} else if(EventType.Equals(NotifyEventType.MsgPush)) {
					mtype += "预约提醒";
				} else {
					mtype += "未知"; 
				}
				return mtype;
			}
		}
	}
}
