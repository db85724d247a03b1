/*
 * A plain checkable row made of an id, display text and a checked flag.
 */
namespace Dto
{
	/// <summary>
	/// Selectable items
	/// </summary>
  public class CheckableListBoxItem
  {
		public string Id { get; set; }

		public string Display { get; set; }

    public bool IsChecked { get; set; }
  }
}
