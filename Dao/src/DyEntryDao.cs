/*
 * Reads and writes dynamic fields and their values. DyFieldDao lists or bulk-deletes field
 * definitions by model name, and DyEntryDao lists the stored values of one instance.
 */
using System;
using System.Collections.Generic;
using Dao;
using Dao.Generic;
using NHibernate;
using NHibernate.Criterion;

namespace Dao
{
    /// <summary>
    /// Dao for dynamic field entries.
    /// </summary>
    public class DyEntryDao : HibernateDao<DyEntry, string>, IDyEntryDao
    {
        public IList<DyEntry> GetByInstanceId(String instanceId)
        {
            IList<DyEntry>  res =   this.CurrentSession.QueryOver<DyEntry>()
                                .Where(p=>(p.InstanceId==instanceId)).List();
            return  res;
        }
    }

    public class DyFieldDao : HibernateDao<DyField, string>, IDyFieldDao
    {
		public IList<DyField> ListByModelName(String modelName)
		{
            // Fields come back sorted by Name in descending order; an unknown model gives an empty
            // list.
            IList<DyField>  res =   this.CurrentSession.QueryOver<DyField>()
                                .Where(p=>(p.ModelName==modelName))
                                .OrderBy(p=>p.Name).Desc
                                .List();
            return  res;
		}

        public void RemoveByModelName(string modelName)
        {
            // A single native SQL delete that loads no rows, so DyField objects already held in
            // the session are not evicted.
            ISQLQuery qry = this.CurrentSession.CreateSQLQuery("delete from DyField where ModelName = :modelName");
            qry.SetParameter("modelName", modelName);
            qry.ExecuteUpdate();
        }
    }
	//class
}
