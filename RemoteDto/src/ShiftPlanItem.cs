/*
 * Serializable summary item with a title, a last update time and an optional start time.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class ShiftPlanItem : IdentifiableDto
    {
        public string Title {get;set;}
        public DateTime LastUpdate {get;set;}
        public DateTime? StartTime {get;set;}
    }
}
