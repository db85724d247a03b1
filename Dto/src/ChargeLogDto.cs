/*
 * Charge log entry tying a customer, item, invoice number and entry id to a message.
 */
using System;
using System.Xml.Serialization;

namespace Dto
{
	[Serializable]
	public partial class ChargeLogDto : TrackableDto
	{
		public string CustId {
			get;set;
		}
		
		public string ItemId {
			get;set;
		}
		
		public string InvoiceNo {
			get;set;
		}
		
		public string EntryId {
			get;set;
		}
		
		public string Msg {
			get;
			set;
		}
	}
}
