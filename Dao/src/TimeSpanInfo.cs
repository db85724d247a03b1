/*
 * Represents one weekly time window for a resource, linked to it by string id. The window holds a
 * day of week plus start and end times, each stored as separate hour, minute and second fields.
 */
using Common.Util;
using System;

namespace Dao
{
    public class TimeSpanInfo : Generic.Identifiable
    {
        public virtual string ResourceId { get; set; }

        public virtual DayOfWeek DayOfWeek { get; set; }

        public virtual int StartHour { get; set; }

        public virtual int StartMinute { get; set; }

        public virtual int StartSecond { get; set; }

        public virtual int EndHour { get; set; }

        public virtual int EndMinute { get; set; }

        public virtual int EndSecond { get; set; }


    }
}
