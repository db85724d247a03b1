/*
 * A system log entry with its time, author, message, LogType, reference and vendor.
 */
using System;
using Common;
using AppResource;

namespace Dto {
    [Serializable]
    public class SysLog : IdentifiableDto {
        public DateTime CreatedAt { get; set; }

        public string CreatedBy { get; set; }

        public string Msg { get; set; }

        public LogType LogType { get; set; }

        public string RefId { get; set; }

        public string VenderId { get; set; }

        /// <summary>
        /// Fills the resource format string with CreatedAt, CreatedBy and Msg as arguments 0, 1 and
        /// 2; LogType and RefId are not shown.
        /// </summary>
        public string Display {
            get {
                return String.Format(SchedulerResource.Log_Msg_Format, CreatedAt.ToString(), CreatedBy, Msg);
            }
        }

    }
}
