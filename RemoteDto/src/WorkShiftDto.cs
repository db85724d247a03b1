using System;

namespace RemoteDto
{
    /// <summary>
    /// A resource's shift in a plan; IsApplied marks a published shift.
    /// </summary>
    [Serializable]
    public class WorkShiftDto : TrackableDto
    {
        public string ResourceId {get;set;}
        public string LocationId {get;set;}
        public string PlanId {get;set;}
        public DateTime StartTime {get;set;}
        public DateTime EndTime {get;set;}
        public string Title {get;set;}
        public bool IsApplied {get;set;}
    }
}
