using System;
using System.Xml.Serialization;
using Common.Util;

namespace Dto
{
	/// <summary>
	/// 储值卡中的服务库存条目
	/// </summary>
	[Serializable]
	public partial class CardServiceItemDto : IdentifiableDto
	{
		public String CardId {
			get;set;
		}
		
		public string Name {
			get;set;
		}
		
		/// <summary>
		/// 产品应用
		/// </summary>
		public string ServiceId {
			get;set;
		}
		
		/// <summary>
		/// 物品价值（含税）
		/// </summary>
		public decimal ItemValue {
			// Both the value and the price include tax. The value can differ from the price
			// actually charged, and Desc shows both.
			get;set;
		}
		
		/// <summary>
		/// 物品单价（含税）
		/// </summary>
		public decimal ItemPrice {
			get;set;
		}
		
		/// <summary>
		/// 是否已经使用
		/// </summary>
		public bool IsUsed {
			get;set;
		}
		
		/// <summary>
		/// 是否过期作废
		/// </summary>
		public bool IsCancelled {
			get;set;
		}
		
		/// <summary>
		/// 是否过期作废
		/// </summary>
		public bool IsExpired {
			get;set;
		}
		
		/// <summary>
		/// 使用时间
		/// </summary>
		public int Duration {
			get;set;
		}
		
		/// <summary>
		/// 由谁使用
		/// </summary>
		public string UsedBy {
			get;set;
		}
		
		/// <summary>
		/// Shows the price first and the value in brackets. The name comes directly before the
		/// price label with no separator.
		/// </summary>
		public String Desc {
			get {
				return Name + "价格: " + StrUtil.ToCurrency(ItemPrice) + " [价值:" + StrUtil.ToCurrency(ItemValue) + "]";
			}
		}
	}
}
