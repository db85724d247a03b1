/*
 * Carries one billable appointment row with its invoice figures. It turns the raw Status string
 * into a localized label through the Common.Util helpers.
 */
using System;
using Common;
using Common.Util;

namespace Dto {
	[Serializable]
	public class BillingItem
		: IdentifiableDto{

    /// <summary>
    /// If this record is checked
    /// </summary>
    public bool IsChecked { get; set; }

		public int ApptNo { get; set; }
		public string Client { get; set; }
		public string ClientId { get; set; }
		public string Service { get; set; }
		public DateTime StartTime { get; set; }
		public DateTime EndTime { get; set; }
		public decimal Fee { get; set; }
		public string Status { get; set; }
		public string Resource { get; set; }
		public string StatusColor { get; set; }
		public int InvoiceNo { get; set; }
		public string InvoiceId { get; set; }
    /// <summary>
    /// for refund case
    /// </summary>
		public string SaleRecordId { get; set; }
		public decimal InvoiceTotal { get; set; }
		public decimal InvoicePaid { get; set; }
		public string StatusForDisplay { get; set; }
		
		public string VenderId { get; set; }

		public string VenderName { get; set; }

		public string StatusForDisplayLabel
		{
			get
			{
				// Status is first parsed into ApptStatus by EnumUtil.StrToEnum, and the result
				// goes to ConstantUtil.getApptStatusString. What an empty or unrecognized Status
				// yields depends on those helpers.
				return ConstantUtil.getApptStatusString(EnumUtil.StrToEnum<ApptStatus>(this.Status));
			}
		}
	}

}
