// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: opens a window
// for a view model (view found by ViewLocator, bound by ViewModelBinder), applies the callers'
// settings (an ExpandoObject such as { WindowStartupLocation = CenterScreen }) by property name,
// and ties the window's life to the screen's.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Windows;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public interface IWindowManager
    {
        /// <summary>Shows the model's window modally; returns the window's DialogResult.</summary>
        bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null);

        /// <summary>Shows the model's window and returns at once.</summary>
        void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null);
    }

    public class WindowManager : IWindowManager
    {
        public virtual bool? ShowDialog(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            bool? result = null;
            UIThread.Run(() =>
            {
                Window window = CreateWindow(rootModel, true, context, settings);
                // A screen that closed itself while activating has no window left to show.
                if (ClosedWhileCreating(rootModel, window)) return;
                result = window.ShowDialog();
            });
            return result;
        }

        public virtual void ShowWindow(object rootModel, object context = null, IDictionary<string, object> settings = null)
        {
            UIThread.Run(() =>
            {
                Window window = CreateWindow(rootModel, false, context, settings);
                if (ClosedWhileCreating(rootModel, window)) return;
                window.Show();
            });
        }

        /// <summary>Locates and binds the view, makes sure it is in a window, applies the settings
        /// and activates the screen; closing the window deactivates it with close=true.</summary>
        private Window CreateWindow(object rootModel, bool isDialog, object context, IDictionary<string, object> settings)
        {
            UIElement view = ViewLocator.LocateForModel(rootModel, null, context);
            ViewModelBinder.Bind(rootModel, view, context);
            Window window = EnsureWindow(rootModel, view, isDialog);

            Screen screen = rootModel as Screen;
            if (screen != null
                && window.ReadLocalValue(Window.TitleProperty) == DependencyProperty.UnsetValue
                && BindingOperations.GetBindingBase(window, Window.TitleProperty) == null)
            {
                window.SetBinding(Window.TitleProperty, new Binding("DisplayName") { Source = screen, Mode = BindingMode.OneWay });
            }

            ApplySettings(window, settings);

            if (screen != null)
            {
                screen.HostWindow = window;
                EventHandler closed = null;
                closed = (s, e) =>
                {
                    window.Closed -= closed;
                    if (screen.HostWindow == window) screen.HostWindow = null;
                    screen.Deactivate(true);
                };
                window.Closed += closed;
                screen.Activate();
            }
            return window;
        }

        /// <summary>Returns the view when it is a Window; otherwise a new window holding it, sized
        /// to its content. A dialog is owned by the application's active window.</summary>
        protected virtual Window EnsureWindow(object model, object view, bool isDialog)
        {
            Window window = view as Window;
            if (window == null)
            {
                window = new Window
                {
                    Content = view,
                    SizeToContent = SizeToContent.WidthAndHeight
                };
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            if (isDialog && window.Owner == null)
            {
                Window owner = InferOwnerOf(window);
                if (owner != null)
                {
                    window.Owner = owner;
                    if (!(view is Window)) window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                }
            }
            return window;
        }

        private static Window InferOwnerOf(Window window)
        {
            Application app = Application.Current;
            if (app == null) return null;
            Window fallback = null;
            foreach (Window w in app.Windows)
            {
                if (w == window || !w.IsVisible) continue;
                if (w.IsActive) return w;
                fallback = w;
            }
            return fallback ?? (app.MainWindow != window && app.MainWindow != null && app.MainWindow.IsVisible ? app.MainWindow : null);
        }

        /// <summary>Sets each setting on the window's property of that name, converting the value
        /// when needed; names that are not window properties are ignored.</summary>
        private static void ApplySettings(Window window, IDictionary<string, object> settings)
        {
            if (settings == null) return;
            foreach (KeyValuePair<string, object> setting in settings)
            {
                PropertyInfo property = window.GetType().GetProperty(setting.Key, BindingFlags.Public | BindingFlags.Instance);
                if (property == null || !property.CanWrite) continue;
                property.SetValue(window, ConvertValue(setting.Value, property.PropertyType));
            }
        }

        internal static object ConvertValue(object value, Type targetType)
        {
            if (value == null || targetType.IsInstanceOfType(value)) return value;
            TypeConverter converter = TypeDescriptor.GetConverter(targetType);
            if (converter.CanConvertFrom(value.GetType())) return converter.ConvertFrom(null, System.Globalization.CultureInfo.InvariantCulture, value);
            Type underlying = Nullable.GetUnderlyingType(targetType) ?? targetType;
            if (underlying.IsEnum) return Enum.ToObject(underlying, value);
            return Convert.ChangeType(value, underlying, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>True when the screen closed its window while it was being activated.</summary>
        private static bool ClosedWhileCreating(object rootModel, Window window)
        {
            Screen screen = rootModel as Screen;
            return screen != null && screen.HostWindow != window;
        }
    }
}
