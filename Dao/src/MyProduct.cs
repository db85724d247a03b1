/*
 * Holds a product's name, codes, measure, pricing, active flag and Taxs as virtual properties for
 * NHibernate mapping; it carries no logic.
 */
using System;
using Dao.Generic;
namespace Dao
{
	/// <summary>
	/// Serializable allows formatters that require the attribute to serialize instances.
	/// </summary>
	[Serializable]
	public class MyProduct : Trackable
	{
		
		#region Fields
		
		private string _name;
		private string _code;
		private string _barcode;
		/// <summary>
		/// MeasureQuantity is an int, so fractional quantities can't be held.
		/// </summary>
		private int _measureQuantity;
		private string _measureType;
		/// <summary>
		/// MeasureTypeDisplay is stored separately from MeasureType, so changing one does not
		/// update the other.
		/// </summary>
		private string _measureTypeDisplay;
		private string _info;
		/// <summary>
		/// Price and Cost are decimals, so amounts keep their exact decimal digits.
		/// </summary>
		private decimal _price;
		private decimal _cost;
		private bool _isActive;
		/// <summary>
		/// Taxs is a single string; nothing in this class parses it.
		/// </summary>
		private string _taxs;
		
		#endregion
		
		#region Properties
		
		public virtual string Name {
			get { return _name; }
			set { _name = value; }
		}
		public virtual string Code {
			get { return _code; }
			set { _code = value; }
		}
		public virtual string Barcode {
			get { return _barcode; }
			set { _barcode = value; }
		}
		public virtual int MeasureQuantity {
			get { return _measureQuantity; }
			set { _measureQuantity = value; }
		}
		public virtual string MeasureType {
			get { return _measureType; }
			set { _measureType = value; }
		}
		public virtual string MeasureTypeDisplay
		{
			get { return _measureTypeDisplay; }
			set { _measureTypeDisplay = value; }
		}
		public virtual string Info
		{
			get { return _info; }
			set { _info = value; }
		}
		public virtual decimal Price {
			get { return _price; }
			set { _price = value; }
		}
		public virtual decimal Cost {
			get { return _cost; }
			set { _cost = value; }
		}
		public virtual bool IsActive
		{
			get { return _isActive; }
			set { _isActive = value; }
		}
		public virtual string Taxs
		{
			get { return _taxs; }
			set { _taxs = value; }
		}
		#endregion
	}
}
