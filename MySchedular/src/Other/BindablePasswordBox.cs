using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Other
{
    /// <summary>
    /// A PasswordBox whose Password is a dependency property, so it can be bound (a plain
    /// PasswordBox does not allow it).
    /// </summary>
    public class BindablePasswordBox : Decorator
    {
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.Register("Password", typeof(string), typeof(BindablePasswordBox),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnPasswordChanged));

        private readonly PasswordBox box = new PasswordBox();

        public BindablePasswordBox()
        {
            Child = box;
            box.PasswordChanged += (s, e) =>
            {
                if (Password != box.Password) Password = box.Password;
            };
        }

        public string Password
        {
            get { return (string)GetValue(PasswordProperty); }
            set { SetValue(PasswordProperty, value); }
        }

        private static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            BindablePasswordBox control = (BindablePasswordBox)d;
            string password = (string)e.NewValue ?? string.Empty;
            if (control.box.Password != password) control.box.Password = password;
        }
    }
}
