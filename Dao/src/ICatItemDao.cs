/*
 * Data access for CatItem entities keyed by string id, adding a root-node lookup by name.
 */
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface ICatItemDao : IGenericDao<CatItem, string>
    {
        CatItem getRootNode(string name);
        
    }


}
