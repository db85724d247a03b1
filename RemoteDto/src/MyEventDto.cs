/*
 * Holds one calendar event as it travels between client and server, and turns it into readable
 * text. ToString gives one line of subject, attendees, time span, weekdays, details and a
 * last-update stamp. Display gives the same parts on separate lines without the stamp, and
 * TimeStampStr gives only the stamp. Each of the three tests Recur the same way: a value starting
 * with WEEKLY shows times without dates and adds a weekday list read from the digits 0 to 6 in
 * Recur. Dates and times use the current culture's short formats.
 */
using System.Text;
using Newtonsoft.Json;
using System;
using AppResource;

namespace RemoteDto
{
    [Serializable]
    public class MyEventDto : TrackableDto
    {
        /// <summary>
        /// Lets a MyEventDto be assigned where a Dto.MyEvent is expected, with the result built by
        /// DtoConvert.Copy from this instance; there is no conversion in the other direction.
        /// </summary>
        public static implicit operator Dto.MyEvent(MyEventDto item)
        {
            return DtoConvert.Copy<Dto.MyEvent>(item);
        }


		public string LocationId { get; set; }
		public string Subject { get; set; }
		public string Attendees { get; set; }
		public bool AllAttend { get; set; }
		public bool AllDayEvent { get; set; }
		/// <summary>
		/// StartFrom and EndAt are not nullable, so an unset value is DateTime.MinValue and is
		/// printed as such by the text properties below.
		/// </summary>
		public DateTime StartFrom { get; set; }
		public DateTime EndAt { get; set; }
		public string Details { get; set; }
		public string Recur { get; set; }
		public DateTime? RangeStart { get; set; }
		public DateTime? RangeEnd { get; set; }
		public int RecurCount { get; set; }
		public string ExceptionDate { get; set; }
		public DateTime EventRangeStart { get; set; }
		public DateTime? EventRangeEnd { get; set; }
		public string AttendeesDisplay { get; set; }
		public string Color { get; set; }
		/// <summary>
		/// Time zone id (Windows or IANA) the event's times are meant in.
		/// </summary>
		public string TimeZone { get; set; }

        /// <summary>
        /// Builds a single-line summary whose parts are separated by single spaces; a null Subject
        /// or AttendeesDisplay still leaves its trailing space.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Subject + " ");
            sb.Append(AttendeesDisplay + " ");
            // An all-day event shows the label instead of any times, even when Recur is weekly;
            // the weekday list below is still added.
            if (AllDayEvent)
            {
                sb.Append(SchedulerResource.Msg_All_Day_Event + " ");
            }
            else
            {
                //if recur is weekly, show time only;
                if (Recur != null && Recur.StartsWith("WEEKLY"))
                {
                    sb.Append(StartFrom.ToShortTimeString() + " ");
                    sb.Append(EndAt.ToShortTimeString() + " ");
                }
                else
                {
                    // A null or non-weekly Recur shows the full start and end, each as the short
                    // date followed by the short time.
                    sb.Append(StartFrom.ToShortDateString() + " " + StartFrom.ToShortTimeString() + " ");
                    sb.Append(EndAt.ToShortDateString() + " " + EndAt.ToShortTimeString()+" ");
                }
                
            }
            // A weekday is chosen by whether its digit appears anywhere in Recur, 0 for Sunday
            // through 6 for Saturday, and the days are listed in that fixed order whatever order
            // the digits have; e.g. WEEKLY followed by 5 and 1 lists Monday, then Friday. Each day
            // name is followed by a comma and a space.
            if(Recur!=null && Recur.StartsWith("WEEKLY"))
            {
                sb.Append(SchedulerResource.C_Weekly + " (");
                if (!string.IsNullOrEmpty(Recur) && Recur.Contains("0"))
                {
                    sb.Append(SchedulerResource.C_Sunday + ", ");
                }
                if (!string.IsNullOrEmpty(Recur) && Recur.Contains("1"))
                {
                    sb.Append(SchedulerResource.C_Monday + ", ");
                }
                if (!string.IsNullOrEmpty(Recur) && Recur.Contains("2"))
                {
                    sb.Append(SchedulerResource.C_Tuesday + ", ");
                }
                if (!string.IsNullOrEmpty(Recur) && Recur.Contains("3"))
                {
                    sb.Append(SchedulerResource.C_Wednesday + ", ");
                }
                if (!string.IsNullOrEmpty(Recur) && Recur.Contains("4"))
                {
                    sb.Append(SchedulerResource.C_Thursday + ", ");
                }
                if (!string.IsNullOrEmpty(Recur) && Recur.Contains("5"))
                {
                    sb.Append(SchedulerResource.C_Friday + ", ");
                }
                if (!string.IsNullOrEmpty(Recur) && Recur.Contains("6"))
                {
                    sb.Append(SchedulerResource.C_Saturday + ", ");
                }
                sb.Append(") ");
                
            }

            // Details, when present, ends with CRLF, so the stamp starts on a new line; without
            // Details the stamp follows on the same line.
            if (!string.IsNullOrEmpty(Details))
            {
                sb.Append(Details + "\r\n");
            }
            
            // Uses the update time once the event has been changed, else the creation time, the
            // same choice TimeStampStr makes.
            if (UpdatedAt.HasValue)
            {
                sb.Append(SchedulerResource.Msg_Last_Update + ": " + UpdatedAt.ToString());
            }
            else
            {
                sb.Append(SchedulerResource.Msg_Last_Update + ": " + CreatedAt.ToString());
            }
            return sb.ToString();
        }


        /// <summary>
        /// Only the last-update part of ToString, for showing on its own; not serialized.
        /// </summary>
        [JsonIgnore]
        public string TimeStampStr
        {
            get
            {
                if (UpdatedAt.HasValue)
                {
                    return SchedulerResource.Msg_Last_Update + ": " + UpdatedAt.ToString();
                }
                else
                {
                    return SchedulerResource.Msg_Last_Update + ": " + CreatedAt.ToString();
                }

            }
        }


        /// <summary>
        /// Multi-line form of ToString: each part on its own line, start and end joined by " ~ ",
        /// Details last, and no stamp. Not serialized.
        /// </summary>
        [JsonIgnore]
        public string  Display
        {
            get {
                StringBuilder sb = new StringBuilder();
                sb.Append(Subject + "\r\n");
                sb.Append(AttendeesDisplay + "\r\n");
                if (AllDayEvent)
                {
                    sb.Append(SchedulerResource.Msg_All_Day_Event + "\r\n");
                }
                else
                {
                    //if recur is weekly, show time only;
                    if (Recur != null && Recur.StartsWith("WEEKLY"))
                    {
                        sb.Append(StartFrom.ToShortTimeString() + " ~ ");
                        sb.Append(EndAt.ToShortTimeString() + "\r\n");
                    }
                    else
                    {
                        sb.Append(StartFrom.ToShortDateString() + " " + StartFrom.ToShortTimeString() + " ~ ");
                        sb.Append(EndAt.ToShortDateString() + " " + EndAt.ToShortTimeString() + "\r\n");
                    }

                }
                if (Recur != null && Recur.StartsWith("WEEKLY"))
                {
                    sb.Append(SchedulerResource.C_Weekly + " (");
                    if (!string.IsNullOrEmpty(Recur) && Recur.Contains("0"))
                    {
                        sb.Append(SchedulerResource.C_Sunday + ", ");
                    }
                    if (!string.IsNullOrEmpty(Recur) && Recur.Contains("1"))
                    {
                        sb.Append(SchedulerResource.C_Monday + ", ");
                    }
                    if (!string.IsNullOrEmpty(Recur) && Recur.Contains("2"))
                    {
                        sb.Append(SchedulerResource.C_Tuesday + ", ");
                    }
                    if (!string.IsNullOrEmpty(Recur) && Recur.Contains("3"))
                    {
                        sb.Append(SchedulerResource.C_Wednesday + ", ");
                    }
                    if (!string.IsNullOrEmpty(Recur) && Recur.Contains("4"))
                    {
                        sb.Append(SchedulerResource.C_Thursday + ", ");
                    }
                    if (!string.IsNullOrEmpty(Recur) && Recur.Contains("5"))
                    {
                        sb.Append(SchedulerResource.C_Friday + ", ");
                    }
                    if (!string.IsNullOrEmpty(Recur) && Recur.Contains("6"))
                    {
                        sb.Append(SchedulerResource.C_Saturday + ", ");
                    }
                    sb.Append(") \r\n");

                }

                // A null Details appends nothing, so the text then ends with the preceding line
                // break.
                sb.Append(Details );
                return sb.ToString();
            }
        }
    }
}
