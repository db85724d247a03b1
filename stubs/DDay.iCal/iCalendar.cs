// Stand-in for DDay.iCal, which no package registry serves: the members the services call, as a
// thin layer over the served Ical.Net.
using System;
using Ical.Net.CalendarComponents;
using Ical.Net.DataTypes;

namespace DDay.iCal
{
    public class iCalendar : Ical.Net.Calendar
    {
    }

    public class Event : CalendarEvent
    {
        public new iCalDateTime Start
        {
            set { DtStart = value.Value; }
        }

        public new TimeSpan Duration
        {
            get { return base.Duration.HasValue ? base.Duration.Value.ToTimeSpanUnspecified() : TimeSpan.Zero; }
            set { base.Duration = Ical.Net.DataTypes.Duration.FromTimeSpanExact(value); }
        }

        /// <summary>
        /// An all-day event keeps the date of its start and drops the time.
        /// </summary>
        public new bool IsAllDay
        {
            get { return base.IsAllDay; }
            set { if (value && DtStart != null) DtStart = new CalDateTime(DtStart.Date); }
        }

        public string UID
        {
            get { return Uid; }
            set { Uid = value; }
        }
    }

    /// <summary>
    /// A local date and time, with no time zone.
    /// </summary>
    public class iCalDateTime
    {
        internal readonly CalDateTime Value;

        public iCalDateTime(int year, int month, int day, int hour, int minute, int second)
        {
            Value = new CalDateTime(year, month, day, hour, minute, second, null);
        }
    }

    /// <summary>
    /// Ical.Net copies a value it is given through its type's parameterless constructor, so
    /// Organizer and Trigger keep one.
    /// </summary>
    public class Organizer : Ical.Net.DataTypes.Organizer
    {
        public Organizer()
        {
        }

        public Organizer(string email)
            : base(email != null && email.Contains(":") ? email : "mailto:" + email)
        {
        }
    }

    public class Alarm : Ical.Net.CalendarComponents.Alarm
    {
    }

    public static class AlarmAction
    {
        public const string Display = Ical.Net.AlarmAction.Display;
    }

    public class Trigger : Ical.Net.DataTypes.Trigger
    {
        public Trigger()
        {
        }

        public Trigger(TimeSpan offset)
            : base(Ical.Net.DataTypes.Duration.FromTimeSpanExact(offset))
        {
        }
    }
}

namespace DDay.iCal.Serialization.iCalendar
{
    public class iCalendarSerializer
    {
        public iCalendarSerializer(DDay.iCal.iCalendar calendar)
        {
        }

        public string SerializeToString(DDay.iCal.iCalendar calendar)
        {
            return new Ical.Net.Serialization.CalendarSerializer(calendar).SerializeToString();
        }
    }
}
