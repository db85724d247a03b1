/*
 * Holds one account log entry (message, type and reference id) and renders it with its creation
 * time shifted from UTC into the time zone the caller passes in.
 */
using AppResource;
using Common;
using Common.Util;
using System;

namespace RemoteDto
{
    [Serializable]
    public class AcctLogDto : TrackableDto
    {
        #region required
        public String Msg { get; set; }
        public LogType LogType { get; set; }
        public String RefId { get; set; }
        #endregion

        #region Non-Json Items
        public String Display(String timeZone)
        {
            DateTime ltime = DateUtil.FromUtc(CreatedAt, timeZone);
            return String.Format(SchedulerResource.Log_Msg_Format, ltime.ToString(), Msg);
        }
        #endregion
    }
}
