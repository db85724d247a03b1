using System.Collections.Generic;
using System.Windows.Media;

namespace Quavovik.MyCalendar.Common
{
    /// <summary>
    /// One column of the calendar: a staff member or resource of a location. Its timeslots are
    /// peak inside WorkingHours and off-peak elsewhere or inside an absence (Abs).
    /// </summary>
    public class Column
    {
        public string Id { get; set; }

        public string LocationId { get; set; }

        /// <summary>
        /// Columns are shown from the lowest order to the highest.
        /// </summary>
        public int DisplayOrder { get; set; }

        /// <summary>
        /// The header text.
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// The header background.
        /// </summary>
        public Color BkColor { get; set; }

        public string Title { get; set; }

        public List<WorkHour> WorkingHours { get; set; }

        public List<WorkHour> Abs { get; set; }
    }
}
