using Common;
using System;

namespace Dto {
	/// <summary>
	/// Role with its permissions held as a single string.
	/// </summary>
	[Serializable]
	public class AppRoleDto
		: TrackableDto {
		/// <summary>
		/// Role name
		/// </summary>
		public string Name { get; set; }

		public string Permissions { get; set; }

    public bool IsActive { get; set; }

    public string IsActiveLabel
    {
      get {
        if (!IsActive)
          return AppResource.SchedulerResource.C_NO;
        return AppResource.SchedulerResource.C_YES;
      }
    }

    public String Description { get; set; }

    /// <summary>
    /// The last update time when one exists, otherwise the creation time. It is null only when both
    /// are null.
    /// </summary>
    public DateTime? Timestamp
    {
      get {
        if (UpdatedAt.HasValue)
          return UpdatedAt;
        return CreatedAt;
      }
    }
  }

  /// <summary>
  /// An item can be used to do the binding on ComboBoxList
  /// </summary>
  public class ComboBoxListItem
  {
    public String Id { get; set; }
    public String Display { get; set; }
    //Optional tool tip, null if no need to show tip
    public String ToolTip { get; set; }
    //Choose a string (flag)
    public String Flag { get; set; }
    //Url for normal error handling, null if not needed
    public String Url { get; set; }
#pragma warning disable 0108
    //Object type customized data
    public Object Data { get; set; }
#pragma warning restore 0108
  }
}
