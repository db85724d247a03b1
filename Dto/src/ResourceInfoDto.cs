/*
 * A resource's profile with its weekly working hours and display text. Working hours live in a
 * private list that only AddWorkingHour and the WorkingHours setter change. The getter hands out a
 * sorted copy, which getWorkingHoursByDate filters by weekday and CheckAvail tests a time range
 * against. ApptConflict and WorkingHourConflict are plain flags set from outside.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dto {
    [Serializable]
    public class ResourceInfoDto : IdentifiableDto
    {
        public int ResourceNo { get; set; }

        /// <summary>
        /// The last name, then the first. Setting it keeps the whole text as the last name.
        /// </summary>
        public String Name {
            get { return String.IsNullOrEmpty(FirstName) ? LastName : LastName + " " + FirstName; }
            set { LastName = value; FirstName = ""; }
        }

        public String FirstName { get; set; }

        public String LastName { get; set; }

        public int HourRate { get; set; }

        public String RateType { get; set; }

        public String Title { get; set; }

        public bool IsActive { get; set; }

        public String Extra { get; set; }

        public String Email { get; set; }

        public int DisplayOrder { get; set; }

        public String VenderId { get; set; }

        public List<WorkSpan> WorkShift { get; set; }

        public List<WorkSpan> WorkAbs { get; set; }
        
        /// <summary>
        /// Starts empty, so reads never see null.
        /// </summary>
        private IList<TimeSpanInfoDto> _wh = new List<TimeSpanInfoDto>();

        public string Display {
            get
            {
                String disp = "";
                if (!String.IsNullOrEmpty(Title))
                {
                    disp = "[" + Title + "]";
                }
                disp = disp + Name;
                // Example: Title "Dr", Name "Li" and ResourceNo 7 give "[Dr]Li (7)".
                disp = disp + " (" + this.ResourceNo.ToString() + ")";
                return disp;
          
            }
        }
        public string NameAndNo
        {
            get
            {
                // A null Name still yields " [7]" for ResourceNo 7.
                return (this.Name == null ? "" : this.Name) + " [" + this.ResourceNo.ToString() + "]";
            }
        }


        public IList<TimeSpanInfoDto> WorkingHours {
            get
            {
                // OrderBy is stable, so spans on the same weekday keep the order they were added
                // in; edits to the returned list are lost.
                return _wh.OrderBy(w => w.DayOfWeek).ToList();
            }
            set
            {
                // Copies the given list, so later changes to the caller's list don't reach this
                // one; null resets to empty.
                _wh = value == null ? new List<TimeSpanInfoDto>() : new List<TimeSpanInfoDto>(value);
            }
        }
        public void AddWorkingHour(TimeSpanInfoDto ts)
        {
            _wh.Add(ts);
        }

        public IList<TimeSpanInfoDto> getWorkingHoursByDate(DateTime dt)
        {
          IList<TimeSpanInfoDto> items = new List<TimeSpanInfoDto>();
          foreach (TimeSpanInfoDto item in WorkingHours)
          {
            // Matches on weekday only; ValidFrom and ValidTo are not consulted.
            if (item.DayOfWeek.Equals(dt.DayOfWeek))
            {
              items.Add(item);
            }
          }
          return items;
        }

        public string Desc
        {
            get {
                string desc = this.Display;
                if (!String.IsNullOrEmpty(Extra)) {
                    desc = desc + "\r\n" + Extra;
                }
                return desc;
            }
        }

        public bool ApptConflict { get; set; }

        public bool WorkingHourConflict { get; set; }

        /// <summary>
        /// True when one of the day's working hours covers the whole of start to end; an end at or
        /// before the start of the hours is taken as the next day.
        /// </summary>
        public bool CheckAvail(DateTime start, DateTime end)
        {
            // Only the spans of start's own weekday are tried, so a range that falls inside the
            // previous day's overnight span is not matched.
            foreach (TimeSpanInfoDto wh in getWorkingHoursByDate(start))
            {
                DateTime from = start.Date.AddHours(wh.StartHour).AddMinutes(wh.StartMinute);
                DateTime to = start.Date.AddHours(wh.EndHour).AddMinutes(wh.EndMinute);
                // Example: hours of 22:00 to 02:00 on Friday, with start Fri 23:00 and end Sat
                // 01:00, give from Fri 22:00 and to Sat 02:00, so the result is true.
                if (to <= from) to = to.AddDays(1);
                if (start >= from && end <= to) return true;
            }
            return false;
        }

        public String ConflictInfo {
            get
            {
                string desc = "";
                // Only ApptConflict adds text; WorkingHourConflict is not reported here.
                if (ApptConflict) {
                    desc = desc + AppResource.SchedulerResource.C_Appt_Conflict + "  ";
                }
                return desc;
            }
        }

    }
}
