/*
 * Declares a data-access class for Log records, keyed by string, that takes all its behavior from
 * the generic base class, alongside the Log record's fields.
 */
using System;

using Dao.Generic;

namespace Dao
{
    /// <summary>
    /// Adds no members of its own, so every query and save comes from HibernateDao with Log as the
    /// entity and string as the key.
    /// </summary>
    public class LogDao : HibernateDao<Log, string>, ILogDao
    {
        public LogDao()
        {
        }

    }

    public class Log : Identifiable
    {
        public virtual DateTime CreatedAt { get; set; }

        public virtual string CreatedBy { get; set; }

        public virtual string Msg { get; set; }

        public virtual string LogType { get; set; }

        public virtual string RefId { get; set; }
    }
}
