/*
 * One weekly working-hours span for a resource: a weekday with start and end hour and minute,
 * optional validity dates and a location. An end at or before the start is read as the next day,
 * both in Desc here and in ResourceInfoDto.CheckAvail. StartTime accepts "h:m" text for editing,
 * and toJson turns the object into JSON.
 */
using System;
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Common.Util;

namespace Dto {
    [Serializable]
    public class TimeSpanInfoDto : IdentifiableDto
    {
        public string ResourceId { get; set; }
        
        public DayOfWeek DayOfWeek { get; set; }

        public int StartHour { get; set; }
        
        public int StartMinute { get; set; }

        public int StartSecond { get; set; }

        public int EndHour { get; set; }
        
        public int EndMinute { get; set; }

        public int EndSecond { get; set; }

        public DateTime? ValidFrom { get; set; }

        public DateTime? ValidTo { get; set; }

        public string LocationId { get; set; }

        public TimeSpanInfoDto() { }

        /// <summary>
        /// Delegates to the next constructor with a null location.
        /// </summary>
        public TimeSpanInfoDto(string resourceId, DayOfWeek day, int startHour, int startMinute, int endHour, int endMinute)
          : this(resourceId, null, day, startHour, startMinute, endHour, endMinute) {
        }

        public TimeSpanInfoDto(string resourceId, string locationId, DayOfWeek day, int startHour, int startMinute, int endHour, int endMinute) { 
          this.ResourceId = resourceId;
          this.LocationId = locationId;
          this.DayOfWeek = day;
          this.StartHour = startHour;
          this.StartMinute = startMinute;
          // These constructors set seconds to zero and take only hour and minute.
          this.StartSecond = 0;
          this.EndHour = endHour;
          this.EndMinute = endMinute;
          this.EndSecond = 0;
        }

        public TimeSpanInfoDto(string resourceId, string locationId, string locationName, DayOfWeek day, int startHour, int startMinute, int endHour, int endMinute) {
          this.ResourceId = resourceId;
          this.LocationId = locationId;
          this.DayOfWeek = day;
          this.StartHour = startHour;
          this.StartMinute = startMinute;
          this.StartSecond = 0;
          this.EndHour = endHour;
          this.EndMinute = endMinute;
          this.EndSecond = 0;
          this.LocationName = locationName;
        }

        public string Desc {
            get
            {
              // Works in minutes since midnight, and an end at or before the start gets 1440
              // added. For example, 22:00 to 02:00 gives 1320 and 1560, and 09:00 to 09:00 counts
              // as a full 24 hours.
              int startTime = this.StartHour * 60 + this.StartMinute;
              int endTime = this.EndHour * 60 + this.EndMinute;
              if (startTime >= endTime) {
                endTime = endTime + 24 * 60;
              }
              string ret = "[" + this.LocationName + "] " + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetDayName(this.DayOfWeek)
                + "  " + startTime.MinuteToStr() + " ~ " + endTime.MinuteToStr() ;
              if (this.ValidTo.HasValue) {
                // Shows the ValidTo date only; ValidFrom does not appear.
                ret = ret + " 有效期至：" + string.Format("{0:yyyy/MM/dd}", this.ValidTo);
              }
              return ret;
            }
        }
        public string StartTime {
            get
            {
                // No zero padding: 09:05 reads as "9:5".
                return this.StartHour.ToString() + ":" + this.StartMinute.ToString();
            }
          set {
            // Needs a colon after at least one character and exactly two parts, or the value is
            // ignored: "8:30" sets 8 and 30, while ":30" and "8:30:00" change nothing.
            if (value.IndexOf(':') > 0) {
              string[] splited = value.Split(':');
              if (splited.Length == 2) {
                int tmpHour = 0;
                // TryParse leaves 0 on failure, so "8:xx" sets minute 0; no range check is made,
                // so "25:99" is kept as it is.
                int.TryParse(splited[0], out tmpHour);
                this.StartHour = tmpHour;
                int tmpMin = 0;
                int.TryParse(splited[1], out tmpMin);
                this.StartMinute = tmpMin;
              }
            }
          }
        }

        public string EndTime { 
            get {
                return this.EndHour.ToString() + ":" + this.EndMinute.ToString();
            }
        }

        public String LocationName { get; set; }

        public String toJson() {
            // Newtonsoft serializes public readable properties, so the computed Desc, StartTime
            // and EndTime are written too.
            return Newtonsoft.Json.JsonConvert.SerializeObject(this);
        }

    }
}
