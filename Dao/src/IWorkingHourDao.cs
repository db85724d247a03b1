/*
 * Working-hour data access over TimeSpanInfo rows keyed by string id, adding per-resource listing
 * and per-resource deletion.
 */
using Common;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IWorkingHourDao : IGenericDao<TimeSpanInfo, string>
    {
		/// <summary>
		/// Overloads the inherited parameterless List with a filter on resource id.
		/// </summary>
		IList<TimeSpanInfo> List(string resourceId);

		void DeleteByResource(string resourcdId);
	}
}
