/*
 * Converts UTC times into a zone's local time and formats minute counts as clock times, spoken
 * durations and calendar steps, taking the unit words from SchedulerResource. The two zone tables
 * hold the same six ids, one with Chinese labels and one with English labels.
 */
using System;
using System.Collections.Generic;
using AppResource;
using TimeZoneConverter;

namespace Common.Util
{
    public static class DateUtil
    {
        /// <summary>
        /// Time zone id (Windows or IANA, as TZConvert reads them) to its display name.
        /// </summary>
        public static readonly Dictionary<string, string> TIME_ZONES_CN = new Dictionary<string, string>
        {
            { "China Standard Time", "(UTC+08:00) 北京，重庆，香港，乌鲁木齐" },
            { "Taipei Standard Time", "(UTC+08:00) 台北" },
            { "Tokyo Standard Time", "(UTC+09:00) 东京" },
            { "GMT Standard Time", "(UTC+00:00) 伦敦" },
            { "Eastern Standard Time", "(UTC-05:00) 美国东部时间" },
            { "Pacific Standard Time", "(UTC-08:00) 美国太平洋时间" },
        };

        /// <summary>
        /// Keys match TIME_ZONES_CN one for one; only the display labels differ.
        /// </summary>
        public static readonly Dictionary<string, string> TIME_ZONES_EN = new Dictionary<string, string>
        {
            { "China Standard Time", "(UTC+08:00) Beijing, Chongqing, Hong Kong, Urumqi" },
            { "Taipei Standard Time", "(UTC+08:00) Taipei" },
            { "Tokyo Standard Time", "(UTC+09:00) Tokyo" },
            { "GMT Standard Time", "(UTC+00:00) London" },
            { "Eastern Standard Time", "(UTC-05:00) Eastern Time (US & Canada)" },
            { "Pacific Standard Time", "(UTC-08:00) Pacific Time (US & Canada)" },
        };

        public static DateTime FromUtc(DateTime utc, string tzId)
        {
            // SpecifyKind relabels the input as UTC without shifting it, since ConvertTimeFromUtc
            // rejects a Local-kind value; an unknown zone id makes TZConvert throw.
            return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), TZConvert.GetTimeZoneInfo(tzId));
        }

        /// <summary>
        /// Minutes since midnight as a time of day, "HH:mm".
        /// </summary>
        public static string MinuteToStr(this int minutes)
        {
            // Nothing wraps at 24 hours: 90 gives 01:30, 1500 gives 25:00, and -30 gives 00:-30.
            return (minutes / 60).ToString("00") + ":" + (minutes % 60).ToString("00");
        }

        public static string HourToStr(int minutes)
        {
            // Takes minutes, as MinuteToStr does, and returns the same HH:mm text.
            return MinuteToStr(minutes);
        }

        /// <summary>
        /// A duration in minutes, as "1 Hour 30 Mins".
        /// </summary>
        public static string MinuteToStrShort(this int minutes)
        {
            var h = minutes / 60;
            var m = minutes % 60;
            // Under an hour only minutes show; 45 gives 45 and the C_Mins word.
            if (h == 0) return m + " " + SchedulerResource.C_Mins;
            // Exact hours drop the minute part: 60 gives 1 with C_Hour, while 150 gives 2 with
            // C_Hours, then 30 with C_Mins.
            return h + " " + (h > 1 ? SchedulerResource.C_Hours : SchedulerResource.C_Hour)
                + (m == 0 ? "" : " " + m + " " + SchedulerResource.C_Mins);
        }

        /// <summary>
        /// A time-scale step of the calendar, as "15 Minutes" or "2 Hours".
        /// </summary>
        public static string TimeScaleMinToStr(int minutes)
        {
            // Below 60 the step shows in minutes; from 60 only whole hours show, so 90 reads as 1
            // hour and its 30 minutes are dropped.
            if (minutes < 60) return minutes + " " + SchedulerResource.C_Minutes;
            var h = minutes / 60;
            return h + " " + (h > 1 ? SchedulerResource.C_Hours : SchedulerResource.C_Hour);
        }
    }
}
