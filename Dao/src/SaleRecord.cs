/*
 * Stores one sale line: product, order, client, price, cost, quantity, seller and commission data,
 * plus its tax items. It exposes itself to synchronisation as JSON, a checksum and a type name.
 * getCheckSum hashes the output of toJson, so every serialized property, TaxItems included, feeds
 * the checksum.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;

using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao{
public class SaleRecord: Trackable, Common.SyncObj {
	#region Fields
		/// <summary>
		/// RecordNo is the column whose maximum SaleRecordDao.getLastNo reads.
		/// </summary>
		private int _recordNo;
		 private string _productId;
		 private string _productName;
		 private string _productInfo;
		 private string _orderId;
		 private string _clientId;
		 private decimal _unitPrice;
		 private decimal _unitCost;
		 private int _qty;
		 private string _soldBy;
		 private decimal _commission;
		 /// <summary>
		 /// The tax items are held as a list on the record; the SaleRecordDao finders force this
		 /// list to load before returning.
		 /// </summary>
		 private IList<SaleRecordTaxItem> _taxItems;
		#endregion
 		#region Properties
		public virtual int RecordNo { get { return _recordNo; } set {_recordNo = value; } }
		
		public virtual string ProductId { get { return _productId; } set {_productId = value; } }
		public virtual string ProductName { get { return _productName; } set {_productName = value; } }
		public virtual string ProductInfo { get { return _productInfo; } set {_productInfo = value; } }
		/// <summary>
		/// the orderItem that generating this record
		/// </summary>
		public virtual string OrderId { get { return _orderId; } set {_orderId = value; } }
		public virtual string ClientId { get { return _clientId; } set {_clientId = value; } }
		/// <summary>
		/// denormalized
		/// </summary>
		public virtual decimal UnitPrice { get { return _unitPrice; } set {_unitPrice = value; } }
		/// <summary>
		/// denormalized
		/// </summary>
		public virtual decimal UnitCost { get { return _unitCost; } set {_unitCost = value; } }
		/// <summary>
		/// denormalized
		/// </summary>
		public virtual int Qty { get { return _qty; } set {_qty = value; } }
		public virtual string SoldBy { get { return _soldBy; } set {_soldBy = value; } }
		/// <summary>
		/// it's fix
		/// </summary>
		public virtual decimal Commission { get { return _commission; } set {_commission = value; } }



        /* -------------- associations ---------------*/

        /// <summary>
        /// denormalized
        /// </summary>
        public virtual IList<SaleRecordTaxItem> TaxItems
        {
            get
            {
                return _taxItems;
            }
            set
            {
                _taxItems = value;
            }
        }
		#endregion



        /// <summary>
        /// Serializes the whole object with Json.NET and reads TaxItems too. If TaxItems is an
        /// uninitialized NHibernate collection, reading it needs an open session.
        /// </summary>
        public virtual String toJson()
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }



		#region SyncObj Members

		/// <summary>
		/// Any change to a serialized field, such as Qty going from 2 to 3, gives a different hash.
		/// </summary>
		public virtual string getCheckSum()
		{
			return Common.Util.ObjectExtensions.GetSHA1Hash(toJson());
		}

		public virtual string getObjType()
		{
			// Returns the member name of SyncObjType.SALE_RECORD.
			return Common.SyncObjType.SALE_RECORD.ToString();
		}

		#endregion
	}
}
