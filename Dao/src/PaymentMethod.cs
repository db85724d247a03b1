/*
 * Holds a payment method's name, label, two flags and BkColor as virtual properties for NHibernate
 * mapping.
 */
using Dao.Generic;
namespace Dao
{
	public class PaymentMethod : Identifiable
	{	
		#region Fields
		
		private string _name;
		private string _label;
		/// <summary>
		/// IsEnabled and DoReceive are independent flags; nothing here ties one to the other.
		/// </summary>
		private bool _isEnabled;
		private bool _doReceive;
		private string _bkColor;
		
		#endregion
		
		#region Properties
		
		public virtual string Name {
			get { return _name; }
			set { _name = value; }
		}
		public virtual string Label {
			get { return _label; }
			set { _label = value; }
		}
		public virtual bool IsEnabled {
			get { return _isEnabled; }
			set { _isEnabled = value; }
		}
		public virtual bool DoReceive
		{
			get { return _doReceive; }
			set { _doReceive = value; }
		}
		public virtual string BkColor
		{
			get { return _bkColor; }
			set { _bkColor = value; }
		}
		#endregion
	}
}
