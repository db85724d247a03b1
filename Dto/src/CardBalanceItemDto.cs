/*
 * Monetary balance entry belonging to one card, identified by CardId.
 */
using System;
using System.Xml.Serialization;

namespace Dto
{
	[Serializable]
	public partial class CardBalanceItemDto : IdentifiableDto
	{
		public string CardId {
			get;set;
		}
		
		/// <summary>
		/// 金额
		/// </summary>
		public decimal Balance {
			get;set;
		}
	}
}
