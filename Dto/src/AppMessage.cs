using Common;
using System;

namespace Dto {
  /// <summary>
  /// Message sent from one account to another.
  /// </summary>
  [Serializable]
  public class AppMessage
    : IdentifiableDto
  {
    /// <summary>
    /// account id of source
    /// </summary>
    public string SourceId { get; set; }

    /// <summary>
    /// account id of destiny
    /// </summary>
    public string DestId { get; set; }

    public string SourceName { get; set; }
    
    public string Content { get; set; }
    
    public DateTime TimeStamp { get; set; }
    public MsgLevel Level { get; set; }
    
    public string ICal { get; set; }
    
    public bool IsNew { get; set; }

		public string MsgType { get; set; }

    public string MsgTitle
    {
      get
      {
        // Example: level name from the enum in brackets, then TimeStamp in the current culture
        // format.
        return "["+Level.ToString()+"] "+TimeStamp.ToString();
      }
    }

    public string RemoveToolTip
    {
      get {
        return AppResource.SchedulerResource.C_Delete;
      }
    }
  }

  /// <summary>
  /// Items for control panel checkbox list, convenient for create.
  /// Id attribute is be passed to server
  /// </summary>
  public class CheckBoxListItem
  {
    public string Id { get; set; }
    public string Display { get; set; }
    public bool IsChecked { get; set; }
  }
}
