/*
 * Holds one weekly time slot for a resource at a location: a weekday with start and end hour and
 * minute. It converts implicitly to and from Dto.TimeSpanInfoDto through DtoConvert.Copy. Desc
 * formats the slot and treats an end at or before the start as crossing midnight. StartTime can be
 * read and written as "h:m" text, while EndTime can only be read.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class TimeSpanInfoDto : IdentifiableDto
    {                     
        public static implicit operator Dto.TimeSpanInfoDto(TimeSpanInfoDto item)
        {
            return DtoConvert.Copy<Dto.TimeSpanInfoDto>(item);
        }

        public static implicit operator TimeSpanInfoDto(Dto.TimeSpanInfoDto item)
        {
            return DtoConvert.Copy<TimeSpanInfoDto>(item);
        }

        public string ResourceId {get; set;}


        public DayOfWeek DayOfWeek { get; set; }

        public int StartHour {get;set;}
		public int StartMinute {get;set;}

        public int EndHour {get;set;}
        public int EndMinute {get;set;}

        public string LocationId {get;set;}

        public TimeSpanInfoDto(){}


        /// <summary>
        /// Sets OwnerId from the base class along with every field of the slot. No range or order
        /// check is made on hours or minutes.
        /// </summary>
        public TimeSpanInfoDto(string ownerId, string resourceId,string locationId, DayOfWeek day, int startHour, int startMinute, int endHour, int endMinute)
        {
            this.OwnerId = ownerId;
            this.ResourceId = resourceId;
            this.LocationId = locationId;
            this.DayOfWeek = day;
            this.StartHour = startHour;
            this.StartMinute = startMinute;
            this.EndHour = endHour;
            this.EndMinute = endMinute;
        }


        [Newtonsoft.Json.JsonIgnore]
        public string Desc
        {
            get{
                // Converts both ends to minutes after midnight before comparing them.
                int start = this.StartHour * 60 + this.StartMinute;
                int to = this.EndHour * 60 + this.EndMinute;
                if(start>=to)
                {
                    // An end at or before the start moves into the next day. For example, 22:00 to
                    // 02:00 gives start 1320 and to 120, which becomes 1560. Equal start and end
                    // give a full 24-hour span.
                    to = to + 24*60;
                }
                return System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(this.DayOfWeek) 
                + "  " + Common.Util.DateUtil.MinuteToStr(start)
                    + " ~ "
                    + Common.Util.DateUtil.MinuteToStr(to);
            }
        }
        [Newtonsoft.Json.JsonIgnore]
        public string StartTime
        {
            get
            {
                // Writes the numbers without zero padding, so 9 and 5 give "9:5".
                return this.StartHour+":"+this.StartMinute;
            }
            set
            {
                // Only text with a colon after the first character and exactly two parts is
                // applied. Text like ":30" or "8:30:00" is ignored. A part that fails to parse
                // sets its field to 0, so "8:xx" gives 8 and 0. No range check is made.
                if(value.IndexOf(':')>0)
                {
                    string[] times = value.Split(':');
                    if(times.Length==2)
                    {
                        int hour = 0;
                        int.TryParse(times[0],out hour);
                        this.StartHour = hour;
                        int minute = 0;
                        int.TryParse(times[1],out minute);
                        this.StartMinute = minute;
                    }

                }
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string EndTime
        {
            get{
                return this.EndHour+":"+this.EndMinute;
            }
        }

    }
}
