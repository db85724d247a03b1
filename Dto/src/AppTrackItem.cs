/*
 * Records an operation on a record: setting Data copies that record's Id and runtime class name,
 * which TypeName turns into a display label.
 */
using System;
using AppResource;

namespace Dto {
  [Serializable]
  public class AppTrackItem : IdentifiableDto {
    private IdentifiableDto _data;

    public string EntityType { get; set; }
    public DateTime Dt { get; set; }
    public string Comment { get; set; }
    public IdentifiableDto Data {
      get { return _data; }
      set {
        _data = value;

        // Assigning null leaves the previous Id and EntityType in place.
        if (value != null) {
          Id = value.Id;
          EntityType = value.GetType().Name;
        }
      }
    }

    public string Op { get; set; }

    public string TypeName {
      get {
        // Only the InvoiceDto class name gets a specific label; any other type name, or null,
        // falls back to the unknown label.
        if (typeof (InvoiceDto).Name.Equals(EntityType))
          return SchedulerResource.TypeName_Invoice;
        else
          return SchedulerResource.TypeName_UNKNOWN;
      }
    }
  }
}
