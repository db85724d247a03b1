/*
 * Holds one appointment's booking data (client, resources, service, fee, times, status and
 * location) and derives its display number, status label and combined resource list.
 */
using AppResource;
using Common;
using Common.Util;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RemoteDto
{
    [Serializable]
    public class ApptDto : TrackableDto
    {
        public ApptDto()
        {
            // A new appointment starts as booked until a caller sets another status.
            Status = ApptStatus.BOOKED;
        }

        #region required
        public int ApptNo { get; set; }
        public String ClientId { get; set; }
        public String ResourceId { get; set; }
        public String ServiceId { get; set; }
        public String ServiceName { get; set; }
        public decimal Fee { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public DateTime? CloseAt { get; set; }
        public ApptStatus Status { get; set; }
        public String SecResourceId { get; set; }
        public String VenderId { get; set; }
        #endregion

        #region Json Ignore
        [JsonIgnore]
        public String ApptWithNo
        {
            get
            {
                // Number 0 marks an appointment not yet numbered; the label changes but the number
                // is still appended.
                if (ApptNo == 0)
                {
                    return SchedulerResource.Msg_New_Appt + ": " + ApptNo.ToString();
                }
                else
                {
                    return SchedulerResource.C_ApptNo + ": " + ApptNo.ToString();
                }
            }
        }
        [JsonIgnore]
        public String StatusForDisplay
        {
            get
            {
                return ConstantUtil.getApptStatusString(Status);
            }
        }    

        [JsonIgnore]
        public List<String> ResourceIds
        {
            get
            {
                // Primary resource first, then each secondary id from the comma-separated text;
                // blank pieces are skipped but kept pieces are not trimmed. ResourceId r1 with
                // SecResourceId "r2,,r3" gives [r1, r2, r3], while "r2, r3" keeps " r3" with its
                // leading space.
                List<String> ids = new List<String>();
                if (!String.IsNullOrEmpty(ResourceId))
                {
                    ids.Add(ResourceId);
                }
                if (!String.IsNullOrEmpty(SecResourceId))
                {
                    String[] secIds = SecResourceId.Split(new char[]{','});
                    foreach (String id in secIds)
                    {
                        if (id.Trim().Length > 0)
                        {
                            ids.Add(id);
                        }
                    }
                }
                return ids;
            }
        }
        #endregion

    }
}
