/*
 * Audit stamps shared by tracked records, and an absence period for a resource in two shapes: the
 * stored record, and a display row that adds names.
 */
using System;
using Common.Util;

namespace Dto {
  [Serializable]
    public class TrackableDto : IdentifiableDto {
    /// <summary>
    /// Both stamps are nullable, and nothing here sets them.
    /// </summary>
    public System.Nullable<DateTime> CreatedAt { get; set; }
    public String CreatedBy { get; set; }

    public System.Nullable<DateTime> UpdatedAt { get; set; }
    public String UpdatedBy { get; set; }
  }

  [Serializable]
    public class WorkAbsenseItem : TrackableDto {

    public string  ResourceId { get; set; }
    public string LocationId { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public DateTime EndTimeShow { get; set; }
    public String Reason { get; set; }
    public String ResourceName { get; set; }
    public String LocationName { get; set; }
    

    public String EndTimeDisp
    {
      get
      {
        // When the shown end differs from the actual end, the date is marked (全天), meaning whole
        // day.
        if (EndTime == EndTimeShow)
        {
            // ToLongDateString follows the current culture.
            return EndTimeShow.ToLongDateString();
        }
        return EndTimeShow.ToLongDateString() + "(全天)";
      }
    }
  }

  [Serializable]
    public class WorkAbsenseDto : TrackableDto {

    public string  ResourceId { get; set; }
    public string LocationId { get; set; }
    public DateTime StartTime { get; set; }
    public DateTime EndTime { get; set; }
    public DateTime EndTimeShow { get; set; }
    public String Reason { get; set; }
  }
}
