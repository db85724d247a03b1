/*
 * Draws one calendar item as a rounded, bordered box whose look comes from two templates built
 * once in code and shared by every instance. The constructor sets the Appointment as Content. The
 * control template's ContentPresenter then applies the data template, which binds a wrapping
 * TextBlock to Desc. The box's background, border brush and thickness are template-bound, so
 * colors set on the item itself, as the constructor does from BkColor, show through.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Quavovik.MyCalendar.Common
{
    /// <summary>
    /// One appointment or event drawn in the calendar. Its Content is the Appointment, shown as
    /// its Desc on its BkColor.
    /// </summary>
    public class CalendarAppointmentItem : ContentControl
    {
        /// <summary>
        /// Static initializers run before the first constructor, so both templates already exist
        /// when any item is built.
        /// </summary>
        private static readonly ControlTemplate itemTemplate = BuildTemplate();
        private static readonly DataTemplate descTemplate = BuildDescTemplate();

        public CalendarAppointmentItem(Appointment appt)
        {
            Template = itemTemplate;
            ContentTemplate = descTemplate;
            Content = appt;
            Background = new SolidColorBrush(appt.BkColor);
            BorderBrush = Brushes.Gray;
            BorderThickness = new Thickness(1);
            // Items without tooltip text get no tooltip at all.
            if (!string.IsNullOrEmpty(appt.ToolTip))
            {
                ToolTip = appt.ToolTip;
            }
        }

        /// <summary>
        /// The Appointment this item shows.
        /// </summary>
        public Appointment Item
        {
            // Null when Content has been replaced by something other than an Appointment.
            get { return Content as Appointment; }
        }

        private static ControlTemplate BuildTemplate()
        {
            FrameworkElementFactory border = new FrameworkElementFactory(typeof(Border));
            // Each TemplateBindingExtension ties a Border value to the item's own property, so
            // changing Background later also recolors the box.
            border.SetValue(Border.BackgroundProperty, new TemplateBindingExtension(BackgroundProperty));
            border.SetValue(Border.BorderBrushProperty, new TemplateBindingExtension(BorderBrushProperty));
            border.SetValue(Border.BorderThicknessProperty, new TemplateBindingExtension(BorderThicknessProperty));
            border.SetValue(Border.CornerRadiusProperty, new CornerRadius(3));
            border.SetValue(Border.PaddingProperty, new Thickness(2));
            // A ContentPresenter with no settings picks up the item's Content and ContentTemplate.
            border.AppendChild(new FrameworkElementFactory(typeof(ContentPresenter)));
            return new ControlTemplate(typeof(CalendarAppointmentItem)) { VisualTree = border };
        }

        private static DataTemplate BuildDescTemplate()
        {
            FrameworkElementFactory text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding("Desc"));
            text.SetValue(TextBlock.TextWrappingProperty, TextWrapping.Wrap);
            // Text that still doesn't fit after wrapping ends in an ellipsis.
            text.SetValue(TextBlock.TextTrimmingProperty, TextTrimming.CharacterEllipsis);
            return new DataTemplate(typeof(Appointment)) { VisualTree = text };
        }
    }
}
