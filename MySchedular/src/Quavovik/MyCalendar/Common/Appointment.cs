using System;
using System.Windows.Media;
using Common;

namespace Quavovik.MyCalendar.Common
{
    /// <summary>
    /// One item shown in a column of the calendar: an appointment, or a company event when
    /// ItemType is "EVENT". An appointment with secondary resources is one item per column, all
    /// with the same Id.
    /// </summary>
    public class Appointment
    {
        public string Id { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }

        public string ColumnId { get; set; }

        public string LocationId { get; set; }

        /// <summary>
        /// "EVENT" for a company event; appointments leave it empty.
        /// </summary>
        public string ItemType { get; set; }

        public Color BkColor { get; set; }

        /// <summary>
        /// The text shown in the calendar.
        /// </summary>
        public string Desc { get; set; }

        /// <summary>
        /// The text shown in lists.
        /// </summary>
        public string ListDesc { get; set; }

        public ApptStatus Status { get; set; }

        public string ToolTip { get; set; }

        /// <summary>
        /// What the item was made from (ApptItem, ApptComplex or MyEvent).
        /// </summary>
        public object Data { get; set; }

        public bool HasInvoice { get; set; }

        public bool IsReadOnly { get; set; }
    }
}
