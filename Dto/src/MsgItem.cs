/*
 * Timestamped log message with its author and extra text.
 */
using System;
using System.Xml.Serialization;
using AppResource;

namespace Dto
{
	/// <summary>
	/// ChargeLog的扩展内容
	/// </summary>
	[Serializable]
	public partial class MsgItem : IdentifiableDto
	{
		public DateTime Dt {
			get;set;
		}
		
		public string CreatedBy {
			get;set;
		}
		
		public string Msg {
			get;set;
		}
		
		public string Other {
			get;set;
		}
		
		public string ToDesc {
			get {
				// Fills the resource format with Dt, CreatedBy and Msg as arguments 0, 1 and 2.
				return String.Format(SchedulerResource.Log_Msg_Format,Dt, CreatedBy, Msg);
			}
		}
	}
}
