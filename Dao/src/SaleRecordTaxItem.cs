/*
 * Stores one named tax entry for a sale record: the record's id plus two decimal amounts, TaxValue
 * and Amount.
 */
using Dao.Generic;
namespace Dao
{
	public class SaleRecordTaxItem : Identifiable
	{
		
		#region Fields
		
		private string _saleRecordId;
		private string _name;
		private decimal _taxValue;
		private decimal _amount;
		
		#endregion
		
		#region Properties
		
		/// <summary>
		/// The sale record is referenced by its id string, not by an object reference.
		/// </summary>
		public virtual string SaleRecordId {
			get { return _saleRecordId; }
			set { _saleRecordId = value; }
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
