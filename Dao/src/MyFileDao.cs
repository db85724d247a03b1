/*
 * Lists each MyFile whose ClientId equals the given owner id, using one query in the current
 * session; no match yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dao;
using Dao.Generic;

namespace Dao
{
    public class MyFileDao : HibernateDao<MyFile, String>, IMyFileDao
    {
        public  IList<MyFile> ListByOwner(String ownerId)
        {
            IList<MyFile> l = CurrentSession.QueryOver<MyFile>().Where(q=> q.ClientId==ownerId ).List();
            return l;
        }

    }
}
