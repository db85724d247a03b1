/*
 * Describes one combo box entry by id, display text, tooltip, flag and URL, with an untyped Data
 * slot for an attached object.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class ComboBoxListItem
    {
        #region required
        public String Id { get; set; }
        public String Display { get; set; }
        public String ToolTip { get; set; }
        public String Flag { get; set; }
        public String Url { get; set; }
        #endregion
        #region non-json
        public object Data { get; set; }
        #endregion
    }
}
