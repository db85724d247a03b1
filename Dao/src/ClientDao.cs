/*
 * Looks up clients by patient number and reads the highest patient number and the client count,
 * each from element 0 of a single-column query.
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
    /// Dao for clients.
    /// </summary>
    public class ClientDao : HibernateDao<Client, string>, IClientDao
    {
		public Client	GetByPatientNo(Int32 patientNo)
		{
			// SingleOrDefault gives null when no client has the number and throws when several do.
			Client	res	=	this.CurrentSession.QueryOver<Client>()
							.Where(p => (p.PatientNo == patientNo))
							.SingleOrDefault();
			return	res;
		}

        public int	getLastNo()
        {
            IList<object> res	= this.QuerySingleColumn(@"select max(c.PatientNo) from Client c",null);
            return	Convert.ToInt32(res[0]);
        }

        public int	getCount()
        {
            IList<object> res	= this.QuerySingleColumn(@"select count(c.PatientNo) from Client c",null);
            return	Convert.ToInt32(res[0]);
        }
    }
	//class
}
