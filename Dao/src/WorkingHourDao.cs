/*
 * Filters working-hour rows by resource in memory. Each method loads every TimeSpanInfo through
 * the inherited List, then compares each row's ResourceId with the given id.
 */
using Common;
using Common.Util;
using Dao.Generic;
using NHibernate.Criterion;
using System;
using System.Collections.Generic;

namespace Dao
{
	public class WorkingHourDao : Generic.HibernateDao<TimeSpanInfo, string>, IWorkingHourDao
    {
		public IList<TimeSpanInfo> List(string resourceId)
        {
			IList<TimeSpanInfo> result= new List<TimeSpanInfo>();
			IList<TimeSpanInfo> list = this.List();
			foreach (TimeSpanInfo item in list)
            {
				// The comparison uses string.Equals on the stored ResourceId, which is ordinal and
				// case-sensitive.
				if (item.ResourceId.Equals(resourceId))
					result.Add(item);
            }
			return result;
        }

		public void DeleteByResource(string resourcdId)
        {
			IList<TimeSpanInfo> list = this.List();
			foreach (TimeSpanInfo item in list)
            {
				if (item.ResourceId.Equals(resourcdId))
				{
					// Passes the row's Id, not the row itself, to a Delete overload inherited from
					// HibernateDao, so each matching row is deleted with its own call.
					this.Delete(item.Id);
				}
			}
        }
    }
}
