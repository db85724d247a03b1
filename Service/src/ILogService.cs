/*
 * Declares a system log: Log with a LogType and ref id, Info, Error and Warn shortcuts with or
 * without a ref id, and reads of SysLog entries, all or for one ref id.
 */
using Dao;
using Dao.Generic;
using Dto;
using Common.Util;
using H = Common.StrHelper;
using Common;

namespace Service
{
    public interface ILogService
    {
        void Log(string msg, string op, LogType type,string refId);
        void Info(string msg, string op);
        void Error(string msg, string op);
        void Warn(string msg, string op);

        /// <summary>
        /// These overloads take refId before op, while Log takes op before refId.
        /// </summary>
        void Info(string msg,string refId, string op);
        void Error(string msg, string refId, string op);
        void Warn(string msg, string refId, string op);

        SysLog[] getLogs(string refId);
        SysLog[] getLogs();
    }
}
