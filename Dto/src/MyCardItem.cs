using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Dto
{
	/// <summary>
	/// Description of MyCardItem.
	/// </summary>
	[Serializable]
	public partial class MyCardItem : TrackableDto
	{
		/// <summary>
		/// 客户
		/// </summary>
		public string CustId {
			get;set;
		}
		
		/// <summary>
		/// 会员卡名称
		/// </summary>
		public string CardName {
			get;set;
		}
		
		/// <summary>
		/// 卡号
		/// </summary>
		public string CardNo {
			get;set;
		}
		
		/// <summary>
		/// 消费人
		/// </summary>
		public string CustName {
			get;set;
		}
		
		public DateTime? ExpireDate {
			get;set;
		}
		
		public string CellPhone {
			get;set;
		}
		
		public string FileNo {
			get;set;
		}
		
		/// <summary>
		/// Flat one-line description used for listing a card, showing the card number, name and
		/// holder.
		/// </summary>
		public string Desc {
			get {
				return "卡号：" + this.CardNo + " 名称：" + this.CardName + " 持有人：" + this.CustName;
			}
		}
	}
}
