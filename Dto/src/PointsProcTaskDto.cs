using System.Xml.Serialization;

namespace Dto
{
	/// <summary>
	/// 积分的处理需要审核，这个记录操作的请求
	/// </summary>
	public partial class PointsProcTaskDto : TrackableDto
	{
		/// <summary>
		/// 开单Id
		/// </summary>
		public string InvoiceId {
			get;set;
		}
		
		/// <summary>
		/// 客户Id
		/// </summary>
		public string CustId {
			get;set;
		}
		
		/// <summary>
		/// 操作是否未完成
		/// </summary>
		public bool IsPending {
			get;set;
		}
		
		/// <summary>
		/// 操作是否已经成功
		/// </summary>
		public bool IsFinished {
			get;set;
		}
		
		/// <summary>
		/// 操作被取消
		/// </summary>
		public bool IsCancelled {
			get;set;
		}
		
		/// <summary>
		/// 积分操作的交易Id
		/// </summary>
		public string TranId {
			// Identifies the points transaction this request applies to.
			get;set;
		}
	}
}
