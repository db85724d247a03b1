/*
 * Serializable checklist entry holding an identifier, display text and checked state.
 */
using System;

namespace RemoteDto
{
	[Serializable]
	public class CheckBoxListItem
	{
		public string Id { get; set; }
		public string Display { get; set; }
		public bool IsChecked { get; set; }
	}
}
