using System;
using System.Xml.Serialization;

namespace Dto
{
	/// <summary>
	/// 客户共享Dto
	/// </summary>
	[Serializable]
	public partial class CustShareDto : IdentifiableDto
	{
		/// <summary>
		/// 客户的Id
		/// </summary>
		public string ClientId {
			get;set;
		}
		
		/// <summary>
		/// 客户的VenderId
		/// </summary>
		public string VenderId {
			get;set;
		}
		
		/// <summary>
		/// 共享客户的VenderId
		/// </summary>
		public string ShareTo {
			// VenderId is the owning vender and ShareTo is the vender receiving the share. Neither
			// is checked to differ from the other here.
			get;set;
		}
		
		public string CreatedBy {
			get;set;
		}
		
		public DateTime CreatedAt {
			get;set;
		}
	}
}
