/*
 * Looks up a single FileBody by its FileId through the current NHibernate session.
 */
using System;
using System.Linq;
using Dao;
using Dao.Generic;
using NHibernate.Transform;
using NHibernate;

namespace Dao
{
    public class FileBodyDao : HibernateDao<FileBody, String>, IFileBodyDao
    {
        public FileBody findByFileId(String fileId)
        {
            // SingleOrDefault yields null when no row matches and throws when several rows do.
            FileBody f = CurrentSession.QueryOver<FileBody>().Where(q => q.FileId == fileId).SingleOrDefault();
            return f;
        }
    }
}
