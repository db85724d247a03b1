/*
 * Finds the item with a given name and a null ParentId through a QueryOver on the current
 * NHibernate session.
 */
using Dao.Generic;
using NHibernate.Criterion;
using System.Linq;
namespace Dao
{
	public class CatItemDao : HibernateDao<CatItem, string> , ICatItemDao
	{
		#region ICatItemDao Members


		/// <summary>
		/// Returns null when nothing matches; SingleOrDefault throws rather than picking one when
		/// several rows match.
		/// </summary>
		public CatItem getRootNode(string name)
		{
		    return
				CurrentSession.QueryOver<CatItem>()
					.Where(p => p.Name == name)
					.And(p => p.ParentId == null)
					.SingleOrDefault()
					;
		}

		#endregion
	}
}
