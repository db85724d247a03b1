using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Quavovik.MyCalendar.Common
{
    /// <summary>
    /// The header of one column: its Desc on its BkColor.
    /// </summary>
    public class ColumnHeader : Border
    {
        public ColumnHeader(Column column)
        {
            Id = column.Id;
            Background = new SolidColorBrush(column.BkColor);
            BorderBrush = Brushes.Gray;
            BorderThickness = new Thickness(0, 0, 1, 1);
            Child = new TextBlock
            {
                Text = column.Desc,
                TextAlignment = TextAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Center
            };
        }

        /// <summary>
        /// The column's Id.
        /// </summary>
        public string Id { get; private set; }
    }
}
