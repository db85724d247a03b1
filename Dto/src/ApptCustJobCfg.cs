/*
 * Settings for one appointment-related custom job: the checkpoint it reacts to, an hour count, a
 * focus tag, a default assignee, task text and a finish-in value. The static strings are the
 * checkpoint values for appointments and treatment procedures that CheckPoint can hold.
 */
using System;
using System.Xml.Serialization;

namespace Dto
{
	[Serializable]
	public partial class ApptCustJobCfg
	{
		public static string JOB_NAME = "ApptCustJob";
		
		public static string CHECK_APPT_NEW = "Appt.New";
		public static string CHECK_APPT_FINISH = "Appt.Close";
		
		public static string CHECK_TREAT_PROC_FINISH = "Treat.Proc.Finish";
		public static string CHECK_TREAT_PROC_INPROCESS = "Treat.Proc.InProcess";
		public static string CHECK_TREAT_PROC_SUSPEND = "Treat.Proc.Suspend";
		
		/// <summary>
		/// 任务检查点
		/// </summary>
		public string CheckPoint {
			get;set;
		}
		
		/// <summary>
		/// N小时后到期
		/// </summary>
		public int Hours {
			get;set;
		}
		
		public string FocusTag {
			get;set;
		}
		
		public string DefaultAssignTo {
			get;set;
		}
		public string TaskDetail {
			get;set;
		}
		public int FinishIn {
			get;set;
		}
	}
}
