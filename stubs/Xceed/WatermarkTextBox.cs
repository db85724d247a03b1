// Stand-in for the Xceed WPF toolkit's WatermarkTextBox, written from this repository's callers:
// a TextBox that shows its Watermark, greyed, while it is empty and has no focus.
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register("Watermark", typeof(object), typeof(WatermarkTextBox), new PropertyMetadata(null, (d, e) => ((WatermarkTextBox)d).Redraw()));

        private WatermarkAdorner adorner;

        public WatermarkTextBox()
        {
            Loaded += (s, e) =>
            {
                AdornerLayer layer = AdornerLayer.GetAdornerLayer(this);
                if (layer == null || adorner != null) return;
                adorner = new WatermarkAdorner(this);
                layer.Add(adorner);
            };
            TextChanged += (s, e) => Redraw();
            GotKeyboardFocus += (s, e) => Redraw();
            LostKeyboardFocus += (s, e) => Redraw();
        }

        public object Watermark
        {
            get { return GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        private void Redraw()
        {
            if (adorner != null) adorner.InvalidateVisual();
        }

        private class WatermarkAdorner : Adorner
        {
            private readonly WatermarkTextBox box;

            public WatermarkAdorner(WatermarkTextBox box) : base(box)
            {
                this.box = box;
                IsHitTestVisible = false;
            }

            protected override void OnRender(DrawingContext drawingContext)
            {
                if (box.Watermark == null || box.IsKeyboardFocused || !string.IsNullOrEmpty(box.Text)) return;
                // The watermark is drawn as the text of its ToString(), trimmed to one line;
                // Xceed's WatermarkTextBox presents it as content through its WatermarkTemplate,
                // so an element given as the watermark shows as itself there.
                FormattedText text = new FormattedText(box.Watermark.ToString(), CultureInfo.CurrentUICulture, box.FlowDirection,
                    new Typeface(box.FontFamily, box.FontStyle, box.FontWeight, box.FontStretch), box.FontSize, Brushes.Gray,
                    VisualTreeHelper.GetDpi(box).PixelsPerDip);
                text.MaxTextWidth = System.Math.Max(1, box.ActualWidth - box.Padding.Left - box.Padding.Right - 6);
                text.MaxLineCount = 1;
                text.Trimming = TextTrimming.CharacterEllipsis;
                drawingContext.DrawText(text, new Point(box.Padding.Left + 3, (box.ActualHeight - text.Height) / 2));
            }
        }
    }
}
