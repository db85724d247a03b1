/*
 * Records a number of points for a client, with a description and the name and id of their source.
 */
using Dao.Generic;
namespace Dao
{
	public class PointItem : Trackable
	{
		
		#region Fields
		
		private string _clientId;
		private string _description;
		/// <summary>
		/// Points is a signed int, so a record can hold a negative amount.
		/// </summary>
		private int _points;
		/// <summary>
		/// SourceName and SourceId are plain strings, so no link to a source row is enforced here.
		/// </summary>
		private string _sourceName;
		private string _sourceId;
		
		#endregion
		
		#region Properties
		
		public virtual string ClientId {
			get { return _clientId; }
			set { _clientId = value; }
		}
		public virtual string Description {
			get { return _description; }
			set { _description = value; }
		}
		public virtual int Points {
			get { return _points; }
			set { _points = value; }
		}
		public virtual string SourceName {
			get { return _sourceName; }
			set { _sourceName = value; }
		}
		public virtual string SourceId {
			get { return _sourceId; }
			set { _sourceId = value; }
		}
		#endregion
	}
}
