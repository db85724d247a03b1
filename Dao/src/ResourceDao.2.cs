/*
 * Builds resource queries as NHibernate DetachedCriteria and runs them through the inherited
 * FindByCriteria. One query projects the maximum ResourceNo, and the other keeps only rows whose
 * IsActive is true.
 */
using Common;
using Common.Util;
using Dao.Generic;
using NHibernate.Criterion;
using NHibernate.SqlCommand;
using System.Collections.Generic;

namespace Dao
{
	public class ResourceDao
        : HibernateDao<ResourceInfo, string>, IResourceDao
    {
        public int getLastNo()
        {
            ProjectionList proj = Projections.ProjectionList();
            proj.Add(Projections.Max("ResourceNo"));

            DetachedCriteria dc = DetachedCriteria.For(typeof(ResourceInfo), "ri")
                .SetProjection(proj);

            // The max projection yields a single row, so element zero holds the highest
            // ResourceNo: for example, 12 when resources numbered 3, 7 and 12 exist.
            IList<int> favCount = this.FindByCriteria<int>(dc,null);
            return favCount[0];
        }

        public IList<ResourceInfo> ListActive()
		{
			var criteria = DetachedCriteria.For(typeof(ResourceInfo), "ri")
				.Add(Expression.Eq("IsActive", true));

			return this.FindByCriteria<ResourceInfo>(criteria, null);
		}

    }
}
