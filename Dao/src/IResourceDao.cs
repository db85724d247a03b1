/*
 * Resource data access keyed by string id, adding the highest resource number and a listing of
 * active resources only.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IResourceDao : IGenericDao<ResourceInfo, string>
    {
        int getLastNo();
        IList<ResourceInfo> ListActive();
       
    }
}
