/*
 * Implements the service listing as an NHibernate QueryOver on the current session that returns
 * all MyService rows sorted by Name in ascending order.
 */
using Common;
using Common.Util;
using Dao.Generic;
using NHibernate.Criterion;
using System.Collections.Generic;
using System.Linq;

namespace Dao
{
	public class MyServiceDao : HibernateDao<MyService, string>, IMyServiceDao
    {
		public IList<MyService> ListByName()
        {
			return CurrentSession.QueryOver<MyService>()
				.OrderBy(s => s.Name).Asc
				.List();
        }

    }
}
