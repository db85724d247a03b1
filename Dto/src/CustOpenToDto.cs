/*
 * Records that a client is opened to the target given in OpenTo, with the creator and creation
 * time.
 */
using System;
using System.Xml.Serialization;

namespace Dto
{
	[Serializable]
	public partial class CustOpenToDto : IdentifiableDto
	{
		/// <summary>
		/// 客户的Id
		/// </summary>
		public string ClientId {
			get;set;
		}
		
		public string OpenTo {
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
