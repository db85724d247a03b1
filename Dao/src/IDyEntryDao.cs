/*
 * Data access for DyEntry entities keyed by string id, adding a query for all entries with a given
 * instance id.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IDyEntryDao : IGenericDao<DyEntry, string>
    {
        IList<DyEntry> GetByInstanceId(string instanceId);      
    }


}
