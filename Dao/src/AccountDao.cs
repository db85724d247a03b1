/*
 * Finds one account by name, matching case-insensitively, through the session shared by the
 * data-access classes.
 */
using System;
using Dao;
using Dao.Generic;
using NHibernate;
using NHibernate.Criterion;

namespace Dao
{
    /// <summary>
    /// Dao for user.
    /// </summary>
    public class AccountDao : HibernateDao<Account, string>, IAccountDao
    {
		public Account GetByName(String name)
		{
		    // Null or empty names return null without running a query.
		    if ( string.IsNullOrEmpty(name) )	return	null;
			Account	res	=	this.CurrentSession.QueryOver<Account>()
							.Where(Restrictions.Eq(Projections.Property<Account>(p=>p.Name), name).IgnoreCase())
							.SingleOrDefault();
			return	res;
		}
    }
	//class
}
