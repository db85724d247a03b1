/*
 * Serializable event record with location, column, subject, details, time zone, start and end
 * dates and a background color.
 */
using System;
using Newtonsoft.Json;

namespace RemoteDto
{
    [Serializable]
    public class ParsedEvent : IdentifiableDto
    {
        public string EvntId{get;set;}
        public string TimeZone {get;set;}
        public string LocationId{get;set;}
        public string Subject{get;set;}
        public string ColumnId{get;set;}
        public string Details{get;set;}
        public DateTime StartDate{get;set;}
        public DateTime EndDate{get;set;}
        public string BkColor {get;set;}

        /// <summary>
        /// Left out of JSON; the value is EvntId, a space, then start and end as yyyyMMdd HHmm
        /// joined by a hyphen, so seconds are dropped and times within the same minute give equal
        /// values.
        /// </summary>
        [JsonIgnore]
        public string CheckSum { get {
            return EvntId + " " + StartDate.ToString("yyyyMMdd HHmm") + "-" + EndDate.ToString("yyyyMMdd HHmm");
        }}
    }
}
