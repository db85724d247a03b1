using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Quavovik.MyCalendar.Common
{
    /// <summary>
    /// One timeslot cell of a column: StartTime to EndTime in the column ColumnId of the location
    /// LocationId. It is what a new appointment or event made on the calendar is taken from.
    /// </summary>
    public class CalendarTimeslotItem : Border
    {
        public CalendarTimeslotItem()
        {
            BorderBrush = Brushes.LightGray;
            BorderThickness = new Thickness(0, 0, 1, 1);
        }

        public string ColumnId { get; set; }

        public string LocationId { get; set; }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }
    }
}
