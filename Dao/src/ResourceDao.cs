/*
 * Reads the highest resource number in use and lists the resources whose IsActive flag is set.
 */
using System;
using System.Collections.Generic;
using Dao.Generic;
using NHibernate.Transform;
using NHibernate;

namespace Dao
{
    public class ResourceDao : HibernateDao<ResourceInfo, string>, IResourceDao
    {
        public int getLastNo()
        {
            IList<object> lists = QuerySingleColumn("select max(r.ResourceNo) from ResourceInfo r", null);
            return Convert.ToInt32(lists[0]);
        }

        public IList<ResourceInfo> ListActive()
        {
            IList<ResourceInfo> retList = new List<ResourceInfo>();
            // Every resource is loaded and the filter runs in memory, so the result keeps the
            // order in which the resources were loaded.
            IList<ResourceInfo> list = List();
            foreach (var resourceInfo in list)
            {
                if (resourceInfo.IsActive) retList.Add(resourceInfo);
            }
            return retList;
        }
    }
}
