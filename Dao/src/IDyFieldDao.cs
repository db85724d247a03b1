/*
 * Data access for DyField entities keyed by string id, adding listing and bulk removal of the
 * fields belonging to one model name.
 */
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IDyFieldDao : IGenericDao<DyField, string>
    {
        IList<DyField> ListByModelName(string modelName); 
        void RemoveByModelName(string modelName);
        
    }


}
