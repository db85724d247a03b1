using System;
using System.Xml.Serialization;

namespace Dto
{
	/// <summary>
	/// 挂号与发票的对应
	/// </summary>
	[Serializable]
	public partial class ApptToInvoiceDto : IdentifiableDto
	{
		/// <summary>
		/// 挂号序号
		/// </summary>
		public string ApptId {
			get; set;
		}
		
		public string SaleRecordId {
			get;set;
		}
		
		/// <summary>
		/// 发票Id
		/// </summary>
		public string InvoiceId {
			get; set;
		}
		
		/// <summary>
		/// 发票号
		/// </summary>
		public int InvoiceNo {
			get;set;
		}
		
		/// <summary>
		/// 发票合计
		/// </summary>
		public decimal InvoiceTotal {
			get; set;
		}
		
		/// <summary>
		/// 已付金额
		/// </summary>
		public decimal InvoicePaid {
			get; set;
		}
		
		/// <summary>
		/// 欠费
		/// </summary>
		public decimal Balance {
			// A positive value means money is still owed, and a negative value means overpayment.
			// For example, 100 - 120 = -20.
			get {
				return InvoiceTotal - InvoicePaid;
			}
		}
	}
}
