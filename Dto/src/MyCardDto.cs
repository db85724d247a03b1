/*
 * Stored-value card held by a customer, with its balance entry, stored services and expiry date.
 * It also builds an HTML summary and an enabled check.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dto
{
	/// <summary>
	/// 客户持有的储值卡
	/// </summary>
	[Serializable]
	public partial class MyCardDto : TrackableDto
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
		
		public string KeyName {
			get;set;
		}
		
		public DateTime? ExpireDate {
			get;set;
		}
		
		public bool IsCancelled {
			get;set;
		}
		
		public CardBalanceItemDto Balance {
			get;set;
		}
		
		public IList<CardServiceItemDto> Services {
			get;set;
		}
		
		public string Desc {
			get {
				string desc = "卡号：" + this.CardNo;
				desc += "<br />";
				desc += "名称：" + this.CardName;
				desc += "<br />";
				desc += "余额：";
				if(Balance != null) {
					// A missing balance or service list leaves that section empty; each service
					// name is followed by a comma.
					desc += this.Balance.Balance;
				}
				desc += "<br />";
				desc += "预存服务：";
				if(Services != null) {
					foreach(CardServiceItemDto sv in Services) {
						desc += sv.Name + ",";
					}
				}
				// A null ExpireDate formats as empty text.
				desc += "<br />有效期：" + String.Format("{0:yyyy-MM-dd}",ExpireDate);
				return desc;
			}
		}
		
		public bool IsEnable {
			get {
				// Cancellation overrides everything, and no expiry date means the card never
				// expires. Otherwise the card stays usable through the whole expiry day, because
				// the comparison is against today's midnight.
				if(IsCancelled) {
					return false;
				}
				if(ExpireDate == null) {
					return true;
				}
				if(ExpireDate >= DateTime.Now.Date) {
					return true;
				} else {
					return false;
				}
			}
		}
	}
}
