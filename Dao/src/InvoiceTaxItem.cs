/*
 * Stores one named tax entry for an invoice line: the line's id plus two decimal amounts, TaxValue
 * and Amount.
 */
using Dao.Generic;
namespace Dao
{
	public class InvoiceTaxItem : Identifiable
	{
		
		#region Fields
		
		private string _invoiceLineId;
		private string _name;
		private decimal _taxValue;
		private decimal _amount;
		
		#endregion
		
		#region Properties
		
		/// <summary>
		/// The invoice line is referenced by its id string, not by an object reference.
		/// </summary>
		public virtual string InvoiceLineId {
			get { return _invoiceLineId; }
			set { _invoiceLineId = value; }
		}
		public virtual string Name {
			get { return _name; }
			set { _name = value; }
		}
		public virtual decimal TaxValue {
			get { return _taxValue; }
			set { _taxValue = value; }
		}
		public virtual decimal Amount {
			get { return _amount; }
			set { _amount = value; }
		}
		#endregion
	}
}
