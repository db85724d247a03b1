/*
 * Trackable, serializable shift plan with a title, detail text and an applied flag.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class ShiftPlanDto : TrackableDto
    {
        public string Title {get;set;}
        public string Detail{get;set;}
        public bool IsApplied{get;set;}
    }
}
