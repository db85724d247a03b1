using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dto
{
	/// <summary>
	/// 定义会员卡。请注意只有管理员才有维护会员卡的权限
	/// 会员卡通常有如下几项功能
	/// 1. 存储预付款
	/// 2. 储存点数
	/// 3. 存储优惠券
	/// 4. 提供专享的服务
	/// 5. 长期有效的物理卡号，可用于客户的消费追踪
	/// 6. 独立的积分，和客户的公共积分分开
	/// 7. 可以携带赠送的预约
	/// </summary>
	[Serializable]
	public partial class CardDefDto : TrackableDto
	{
		/// <summary>
		/// 展示名称
		/// </summary>
		public string Name {
			get;set;
		}
		
		public string KeyName {
			get;set;
		}
		
		public bool IsActive {
			get;set;
		}
		
		/// <summary>
		/// < 0 表示不限制时间
		/// >0 表示有效天数
		/// </summary>
		public int ExpireDays {
			get;set;
		}
		
		/// <summary>
		/// 初始刷卡金额
		/// </summary>
		public CardBalanceItemDto InitValue {
			get;set;
		}
		
		/// <summary>
		/// 初始化中含有的服务，固定服务
		/// </summary>
		public IList<CardServiceItemDto> Services {
			get;set;
		}
		
		/// <summary>
		/// Builds HTML using "&lt;br /&gt;" separators. The balance is left blank when InitValue is
		/// null, and every service name ends with a trailing comma.
		/// </summary>
		public String Desc {
			get {
				string desc = "名称：" + this.Name;
				desc += "<br />";
				desc += "初始金额：";
				if(InitValue != null) {
					desc += this.InitValue.Balance;
				}
				desc += "<br />";
				desc += "初始预存服务：";
				if(Services != null) {
					foreach(CardServiceItemDto sv in Services) {
						desc += sv.Name + ",";
					}
				}
				return desc;
			}
		}
	}
}
