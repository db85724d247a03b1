/*
 * A shift for a resource at a location, as the stored record and as a display row that also
 * carries the location and resource names.
 */
using System;

namespace Dto {
  [Serializable]
    public class WorkShiftItem : TrackableDto {

    public string  ResourceId { get; set; }
    public string LocationId { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public String Title { get; set; }
    public String LocationName { get; set; }
    public String ResourceName { get; set; }
  }

  [Serializable]
    public class WorkShiftDto : TrackableDto {
    public string  ResourceId { get; set; }
    public string LocationId { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public String Title { get; set; }
  }

}
