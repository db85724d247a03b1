using System.Xml.Serialization;

namespace Dto
{
	/// <summary>
	/// 系统内置的周期性任务的配置文档
	/// </summary>
	public partial class JobCfgDto : TrackableDto
	{
		/// <summary>
		/// 是否能执行
		/// </summary>
		public bool EnableJob {
			get;set;
		}
		
		/// <summary>
		/// 时间到了是否自动执行
		/// </summary>
		public bool EnableAuto {
			get;set;
		}
		
		public string VenderId {
			get;set;
		}
		
		/// <summary>
		/// 任务的名称
		/// </summary>
		public string Title {
			get;set;
		}
		
		/// <summary>
		/// 任务的唯一编码
		/// </summary>
		public string JobName {
			get;set;
		}
		
		/// <summary>
		/// 任务的周期间隔
		/// </summary>
		public int JobInterval {
			get;set;
		}
		
		/// <summary>
		/// 跳过周期内启动的时间
		/// </summary>
		public int IntervalOffset {
			get;set;
		}
		
		/// <summary>
		/// 每次执行的批量
		/// </summary>
		public int BatchSize {
			get;set;
		}
		
		/// <summary>
		/// 任务配置
		/// </summary>
		public string CfgJson {
			// Holds the job settings as JSON. For ApptCustJob it carries ApptCustJobCfg fields.
			get;set;
		}
		
		/// <summary>
		/// 检查的点
		/// </summary>
		public string CheckPoint {
			// Matched against checkpoint names such as those defined in ApptCustJobCfg.
			get;set;
		}
		
		/// <summary>
		/// 任务的细节
		/// </summary>
		public string Details {
			get;set;
		}
	}
}
