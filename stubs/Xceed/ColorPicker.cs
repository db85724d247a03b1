// Stand-in for the Xceed WPF toolkit's ColorPicker, written from this repository's callers: a
// drop-down of the named WPF colours whose choice is SelectedColor; a colour that has no name is
// added to the list when it is set.
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace Xceed.Wpf.Toolkit
{
    /// <summary>
    /// Only a drop-down list of the named colours is offered here; Xceed's ColorPicker also lets
    /// the user pick any colour on a colour canvas.
    /// </summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color?), typeof(ColorPicker),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorChanged));

        public ColorPicker()
        {
            foreach (PropertyInfo p in typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static))
                Items.Add(Swatch((Color)p.GetValue(null), p.Name));
            SelectionChanged += (s, e) =>
            {
                ComboBoxItem item = SelectedItem as ComboBoxItem;
                if (item != null) SelectedColor = (Color)item.Tag;
            };
        }

        public Color? SelectedColor
        {
            get { return (Color?)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        private static ComboBoxItem Swatch(Color color, string name)
        {
            StackPanel panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(new Rectangle { Width = 14, Height = 14, Fill = new SolidColorBrush(color), Stroke = Brushes.Gray, Margin = new Thickness(0, 0, 4, 0) });
            panel.Children.Add(new TextBlock { Text = name });
            return new ComboBoxItem { Content = panel, Tag = color };
        }

        private static void OnSelectedColorChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ColorPicker picker = (ColorPicker)d;
            if (!(e.NewValue is Color))
            {
                picker.SelectedItem = null;
                return;
            }
            Color color = (Color)e.NewValue;
            ComboBoxItem item = picker.Items.OfType<ComboBoxItem>().FirstOrDefault(i => (Color)i.Tag == color);
            if (item == null)
            {
                item = Swatch(color, color.ToString());
                picker.Items.Add(item);
            }
            if (picker.SelectedItem != item) picker.SelectedItem = item;
        }
    }
}
