/*
 * Data access for FileBody entities keyed by string id, adding a lookup by file id.
 */
using NHibernate;
using NHibernate.Criterion;
using Dao.Generic;

namespace Dao
{
    public interface IFileBodyDao : IGenericDao<FileBody, string>
    {
        FileBody findByFileId(string fileId);       
    }


}
