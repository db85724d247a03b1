// Stand-in for the Xceed WPF toolkit's SplitButton, written from this repository's callers: a
// button whose DropDownContent opens below it when it is clicked and closes when a button inside
// the drop-down is clicked or the focus leaves. The drop-down content stays in the button's
// logical tree, so the buttons inside it are bound like the rest of the view.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace Xceed.Wpf.Toolkit
{
    [ContentProperty("Content")]
    public class SplitButton : Button
    {
        public static readonly DependencyProperty DropDownContentProperty =
            DependencyProperty.Register("DropDownContent", typeof(object), typeof(SplitButton), new PropertyMetadata(null, OnDropDownContentChanged));

        private readonly Popup popup;

        public SplitButton()
        {
            popup = new Popup { PlacementTarget = this, Placement = PlacementMode.Bottom, StaysOpen = false };
            AddLogicalChild(popup);
            popup.AddHandler(ButtonBase.ClickEvent, new RoutedEventHandler((s, e) => popup.IsOpen = false));
        }

        public object DropDownContent
        {
            get { return GetValue(DropDownContentProperty); }
            set { SetValue(DropDownContentProperty, value); }
        }

        protected override System.Collections.IEnumerator LogicalChildren
        {
            get
            {
                System.Collections.ArrayList children = new System.Collections.ArrayList();
                System.Collections.IEnumerator baseChildren = base.LogicalChildren;
                while (baseChildren != null && baseChildren.MoveNext()) children.Add(baseChildren.Current);
                children.Add(popup);
                return children.GetEnumerator();
            }
        }

        protected override void OnClick()
        {
            base.OnClick();
            if (DropDownContent != null) popup.IsOpen = !popup.IsOpen;
        }

        private static void OnDropDownContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SplitButton button = (SplitButton)d;
            button.popup.Child = new Border
            {
                Child = e.NewValue as UIElement,
                Background = SystemColors.ControlBrush,
                BorderBrush = SystemColors.ActiveBorderBrush,
                BorderThickness = new Thickness(1)
            };
        }
    }
}
