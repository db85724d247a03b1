/*
 * Client data access keyed by string id, adding a lookup by patient number, the last number and a
 * count.
 */
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IClientDao : IGenericDao<Client, string>
    {
        Client GetByPatientNo(int patientNo);    
        int getLastNo();
        int getCount();
    }


}
