using System;
using System.Xml.Serialization;

namespace Dto
{
	/// <summary>
	/// 预约相关的Tip记录
	/// </summary>
	[Serializable]
	public partial class CustTipDto : TrackableDto
	{
		/// <summary>
		/// A tip tied to one invoice, recording who gave it, who received it and the amount.
		/// </summary>
		public string GiveTo {
			get;set;
		}
		
		public string GiveBy {
			get;set;
		}
		
		/// <summary>
		/// 开单Id
		/// </summary>
		public string InvoiceId {
			get;set;
		}

		/// <summary>
		/// 金额
		/// </summary>
		public decimal Amount {
			get;set;
		}
	}
}
