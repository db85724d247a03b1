/*
 * Records a stored file's name and extension together with the ClientId of its owner, which
 * MyFileDao.ListByOwner filters on.
 */
using System;
using Dao;
using Dao.Generic;

namespace Dao
{
    public class MyFile : Trackable
    {
        private String _clientId;
        private String _fileName;
        private String _fileExt;

        /// <summary>
        /// The properties are virtual so that NHibernate can create lazy-loading proxies that
        /// override them.
        /// </summary>
        public virtual String ClientId
        {
            get
            {
                return _clientId;
            }
            set
            {
                _clientId = value;
            }
        }

        public virtual String FileName
        {
            get
            {
                return _fileName;
            }
            set
            {
                _fileName = value;
            }
        }

        public virtual String FileExt
        {
            get
            {
                return _fileExt;
            }
            set
            {
                _fileExt = value;
            }
        }
    }
}
