/*
 * Appointment record with client, resource, service, fee, time span, status and remark, plus
 * derived text for calendar and list display. Secondary resources are kept as one comma-separated
 * string in SecResourceId, which ResourceIds splits into a list after the primary id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Common;
using Common.Util;
using AppResource;

namespace Dto
{
	/// <summary>
	/// 预约的数据结构
	/// </summary>
	[Serializable]
	public partial class ApptDto : TrackableDto
	{
		public ApptDto()
		{
			// A freshly constructed appointment starts as New.
			Status = ApptStatus.New;
		}
		
		public int ApptNo {
			get; set;
		}
		
		public String ClientId {
			get; set;
		}
		
		/// <summary>
		/// 默认服务人员
		/// </summary>
		public string ResourceId {
			get; set;
		}
		
		/// <summary>
		/// 服务项目Id
		/// </summary>
		public string ServiceId {
			get; set;
		}
		
		/// <summary>
		/// 服务项目名称
		/// </summary>
		public string ServiceName {
			get; set;
		}
		
		/// <summary>
		/// 挂号费，或者最少消费
		/// </summary>
		public Decimal Fee {
			get; set;
		}

		/// <summary>
		/// 开始时间
		/// </summary>
		public DateTime StartTime {
			get; set;
		}
		
		public String StartTimeInfo {
			get {
				// Shows month/day and 24-hour time only, without the year.
				return StartTime.ToString("MM/dd HH:mm");
			}
		}
		
		/// <summary>
		/// 结束时间
		/// </summary>
		public DateTime EndTime {
			get; set;
		}
		
		public DateTime? CloseAt {
			get; set;
		}
		
		/// <summary>
		/// 状态：预约，请假，就诊等
		/// </summary>
		public ApptStatus Status {
			get; set;
		}
		
		/// <summary>
		/// 备注
		/// </summary>
		public String Remark {
			get; set;
		}
		
		/// <summary>
		/// 辅助资源
		/// </summary>
		public string SecResourceId {
			get; set;
		}
		
		public String VenderId {
			get; set;
		}
		
		
		public String Desc()
		{
			// Uses a fixed unknown-client label where a name would go, because only ClientId is
			// available here.
			return Status + "\r\n" +
				 SchedulerResource.Msg_Appt_UnknownClient + " \r\n" +
				StartTime.ToShortTimeString() +
				" ~ " +
				EndTime.ToShortTimeString() +
				"\r\n" +
				ServiceName;
		}
		
		public string IcsInfo {
			get {
				return this.StartTime.ToShortTimeString() +
					" ~ " +
					this.EndTime.ToShortTimeString() +
					"\r\n" +
					this.ServiceName; 
			}
		}

		
		public string ApptWithNo {
			get {
				// ApptNo 0 marks an appointment not yet numbered and shows the new-appointment
				// label.
				if(this.ApptNo == 0) {
					return AppResource.SchedulerResource.Msg_New_Appt + ": " + this.ApptNo;
				}
				return AppResource.SchedulerResource.C_ApptNo + ": " + this.ApptNo;
			}
		}

		public String StatusForDisplay {
			get {
				return ConstantUtil.getApptStatusString(this.Status);
			}
		}

		public List<String> ResourceIds {
			get {
				// Builds a new list on each read, so changes to the returned list do not reach the
				// DTO.
				List<String> rtn = new List<String>();
				if(!String.IsNullOrEmpty(ResourceId)) {
					rtn.Add(ResourceId);
				}
				
				if(!String.IsNullOrEmpty(SecResourceId)) {
					// Empty pieces are skipped, but kept pieces are added untrimmed. ResourceId r1
					// with SecResourceId r2,,r3 yields r1, r2, r3.
					foreach(string id in SecResourceId.Split(',')) {
						if(id.Trim().Length > 0) {
							rtn.Add(id);
						}
					}
				}
				return rtn;
			}
		}
	}
}
