/*
 * Holds a file's raw bytes as a persisted entity, keyed by its own identifier and carrying a
 * FileId string through which FileBodyDao looks the record up.
 */
using System;
using Dao;
using Dao.Generic;

namespace Dao
{
    public class FileBody:Identifiable
    {
        private String _fileId;
        private Byte[] _bodyData;

        public virtual String FileId
        {
            get
            {
                return _fileId;
            }
            set
            {
                _fileId = value;
            }
        }

        public virtual Byte[] BodyData
        {
            get
            {
                return _bodyData;
            }
            set
            {
                _bodyData = value;
            }
        }
    }
}
