/*
 * Writes each entry as a Dao.Log through logDao. It reads entries back either for one reference
 * id, through a SQL query whose rows are mapped by position, or all at once through logDao.List,
 * sorted in memory. The Info, Error and Warn overloads all funnel into Log with LogType.INFO and
 * differ only in the text prefix and in whether a refId is attached.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dao;
using Dto;
using Common.Util;
using Common;

namespace Service
{
    /// <summary>
    /// Writes and reads the system log. It has no logger property of its own, so it never logs
    /// through itself.
    /// </summary>
    public class LogService : ILogService
    {
        /// <summary>
        /// Must be set before any call, since both writing and reading go through it.
        /// </summary>
        public ILogDao logDao { get; set; }

        public void Log(string msg, string op, LogType type, string refId)
        {
            Dao.Log l = new Dao.Log();
            // Local time at the call; both getLogs overloads sort on it.
            l.CreatedAt = DateTime.Now;
            l.CreatedBy = op;
            l.Msg = msg;
            // Stored as the member's name text, so the type column reads as that name.
            l.LogType = type.ToString();
            l.RefId = refId;
            logDao.Save(l);
        }

        public void Info(string msg, string op)
        {
            Log(msg, op, LogType.INFO, null);
        }

        /// <summary>
        /// LogType has no error or warning member, so the level goes into the message text.
        /// </summary>
        public void Error(string msg, string op)
        {
            // Error("disk full", "op1") stores the text "[ERROR] disk full" with the type INFO.
            Log("[ERROR] " + msg, op, LogType.INFO, null);
        }

        public void Warn(string msg, string op)
        {
            Log("[WARN] " + msg, op, LogType.INFO, null);
        }

        public void Info(string msg, string refId, string op)
        {
            Log(msg, op, LogType.INFO, refId);
        }

        public void Error(string msg, string refId, string op)
        {
            Log("[ERROR] " + msg, op, LogType.INFO, refId);
        }

        public void Warn(string msg, string refId, string op)
        {
            Log("[WARN] " + msg, op, LogType.INFO, refId);
        }

        /// <summary>
        /// Newest first; an empty refId matches nothing.
        /// </summary>
        public SysLog[] getLogs(string refId)
        {
            List<SysLog> result = new List<SysLog>();
            // Returns before building the query, so a null refId never reaches the parameter.
            if (String.IsNullOrEmpty(refId)) return result.ToArray();
            string qry = "select l.Id, l.CreatedAt, l.CreatedBy, l.Msg, l.LogType, l.RefId " +
                        "from Log l " +
                        "where l.RefId = :refId " +
                        "order by l.CreatedAt desc";
            Dictionary<string, object> parms = new Dictionary<string, object>();
            parms.Add("refId", refId);
            IList<object[]> rows = logDao.QueryList(qry, parms);
            // Row indexes follow the order of the select list above.
            foreach (object[] row in rows)
            {
                Dao.Log l = new Dao.Log();
                l.Id = row[0] as string;
                // A null timestamp leaves CreatedAt at its default value.
                if (row[1] != null)
                    l.CreatedAt = (DateTime)row[1];
                l.CreatedBy = row[2] as string;
                l.Msg = row[3] as string;
                l.LogType = row[4] as string;
                l.RefId = row[5] as string;
                result.Add(l.TranslateTo<SysLog>());
            }
            return result.ToArray();
        }

        /// <summary>
        /// Every entry, newest first.
        /// </summary>
        public SysLog[] getLogs()
        {
            // The whole table is loaded and sorted here; entries with equal times keep the order
            // List returned them in.
            IList<Dao.Log> list = logDao.List();
            List<SysLog> result = new List<SysLog>();
            foreach (Dao.Log l in list.OrderByDescending(x => x.CreatedAt))
            {
                result.Add(l.TranslateTo<SysLog>());
            }
            return result.ToArray();
        }
    }
}
