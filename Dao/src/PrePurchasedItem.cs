/*
 * Holds a client's PrePurchasedItem record: a name, a decimal value, converted points, a reference
 * id and a source invoice id, all as virtual properties for NHibernate mapping.
 */
using Dao.Generic;
namespace Dao
{
	public class PrePurchasedItem : Trackable
	{
		
		#region Fields
		
		private string _clientId;
		private string _name;
		private decimal _itemValue;
		private int _convertedPoints;
		private string _refId;
		private string _sourceInvoiceId;
		
		#endregion
		
		#region Properties
		
		public virtual string ClientId {
			get { return _clientId; }
			set { _clientId = value; }
		}
		public virtual string Name {
			get { return _name; }
			set { _name = value; }
		}
		public virtual decimal ItemValue {
			get { return _itemValue; }
			set { _itemValue = value; }
		}
		/// <summary>
		/// ConvertedPoints is stored as given; this class does not compute it from ItemValue.
		/// </summary>
		public virtual int ConvertedPoints {
			get { return _convertedPoints; }
			set { _convertedPoints = value; }
		}
		public virtual string RefId {
			get { return _refId; }
			set { _refId = value; }
		}
		public virtual string SourceInvoiceId {
			get { return _sourceInvoiceId; }
			set { _sourceInvoiceId = value; }
		}
		#endregion
	}
}
