/*
 * Carries an id, display text and checked flag for one entry of a checkable list box.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class CheckableListBoxItem
    {
        #region required
        public String Id { get; set; }
        public String Display { get; set; }
        public bool IsChecked { get; set; }
        #endregion
    }
}
