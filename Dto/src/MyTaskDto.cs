/*
 * Task assigned to an account, with a due date, priority, progress flags and a linked result
 * comment, plus Chinese status and priority labels.
 */
using System;
using System.Xml.Serialization;

namespace Dto
{
	[Serializable]
	public partial class MyTaskDto : TrackableDto
	{
		public string OwnerId {
			get;set;
		}
		
		public string Title {
			get;set;
		}
		
		public string Details {
			get;set;
		}
		
		public System.DateTime? DueDate {
			get;set;
		}
		
		public string AssignedTo {
			get;set;
		}
		
		public Common.Priority Priority {
			get;
			set;
		}
		
		public bool IsCancelled {
			get;set;
		}
		
		public bool IsFinished {
			get;set;
		}
		
		public bool InProgress {
			get;set;
		}
		
		public string ResultMsgId {
			get;set;
		}
		
		public string VenderId {
			get;
			set;
		}
		
		public MyCommentDto ResultMsg {
			get;set;
		}
		
		public AccountDto Assigned {
			get;set;
		}
		
		public string StatusLabel {
			get {
				string msg = "";
				// An open task whose due date is before today is labelled overdue regardless of
				// InProgress. Otherwise cancelled wins over finished, finished over in progress,
				// and anything else is new.
				if(!IsCancelled && !IsFinished) {
					if(DueDate != null) {
						if(DateTime.Now.Date > ((DateTime)DueDate).Date) {
							return "逾期未完成";
						}
					}
				}
				
				if(IsCancelled) {
					msg = "已取消";
				} else if(IsFinished) {
					msg = "已完成";
				} else if(InProgress) {
					msg = "进行中";
				} else {
					msg = "新任务";
				}
				return msg;
			}
		}
		
		public string PriorityLabel {
			get {
				// The label text comes from the enum value's description.
				return Common.Util.EnumUtil.GetEnumDesc(Priority);
			}
		}
	}
}
