using System;

namespace Quavovik.MyCalendar.Common
{
    /// <summary>
    /// One titled span of a column's day: a shift it works, or an absence.
    /// </summary>
    public class WorkHour
    {
        public string Title { get; set; }

        public DateTime WorkStart { get; set; }

        public DateTime WorkEnd { get; set; }
    }
}
