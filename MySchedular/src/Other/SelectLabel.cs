using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace MySchedular.Other
{
    /// <summary>
    /// A label whose text can be selected and copied: a read-only, borderless TextBox.
    /// </summary>
    public class SelectLabel : TextBox
    {
        public SelectLabel()
        {
            IsReadOnly = true;
            BorderThickness = new Thickness(0);
            Background = Brushes.Transparent;
            TextWrapping = TextWrapping.Wrap;
        }
    }
}
