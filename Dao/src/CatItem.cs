/*
 * Holds an item's code, name, lock flag and parent id, and decides whether the item is one of two
 * root nodes.
 */
using System;
using Dao.Generic;
using Common.Util;
namespace Dao
{
	public class CatItem : Trackable
	{
		
		#region Fields
		
		private string _code;
		private string _name;
		private bool _isLocked;
		private string _parentId;
		
		#endregion
		
		#region Properties
		
		public virtual string Code {
			get { return _code; }
			set { _code = value; }
		}
		public virtual string Name {
			get { return _name; }
			set { _name = value; }
		}
		public virtual bool IsLocked {
			get { return _isLocked; }
			set { _isLocked = value; }
		}
		public virtual string ParentId {
			get { return _parentId; }
			set { _parentId = value; }
		}
		#endregion

        /// <summary>
        /// True only when ParentId is null or empty and Name equals SERVICE_ROOT_NAME or
        /// REGULAR_ROOT_NAME; a parentless item with any other name is not a root. Calling Equals
        /// on the constant keeps a null Name from throwing.
        /// </summary>
        public virtual bool IsRootNode()
        {
            if (string.IsNullOrEmpty(ParentId))
            {
                if (ConstantUtil.SERVICE_ROOT_NAME.Equals(Name)
                    || ConstantUtil.REGULAR_ROOT_NAME.Equals(Name))
                    return true;
            }
            return false;
        }
	}
}
