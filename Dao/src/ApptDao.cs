/*
 * Reports the highest stored appointment number. On an empty table max yields null, which
 * Convert.ToInt32 turns into 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dao;
using Dao.Generic;
using NHibernate;
using NHibernate.Criterion;

namespace Dao
{
    /// <summary>
    /// Dao for appointments.
    /// </summary>
    public class ApptDao : HibernateDao<Appt, string>, IApptDao
    {
        public int	getLastNo()
        {
            IList<object> res	= this.QuerySingleColumn(@"select max(a.ApptNo) from Appt a",null);
            return	Convert.ToInt32(res[0]);
        }
    }
}
