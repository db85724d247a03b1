// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: binds a view to
// its view model by the x:Name conventions the views rely on (a name that is a public method of
// the model becomes an action; a name that is a property, or a property path with '_' for '.',
// binds the control's default property), sets the view's DataContext and attaches the view to a
// Screen so GetView() returns it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    public static class ViewModelBinder
    {
        /// <summary>The model a view was bound to; action conventions call methods on it.</summary>
        internal static readonly DependencyProperty BoundModelProperty =
            DependencyProperty.RegisterAttached("BoundModel", typeof(object), typeof(ViewModelBinder), new PropertyMetadata(null));

        // Set once conventions have been applied to a view, so a second Bind does not attach
        // actions twice.
        private static readonly DependencyProperty ConventionsAppliedProperty =
            DependencyProperty.RegisterAttached("ConventionsApplied", typeof(bool), typeof(ViewModelBinder), new PropertyMetadata(false));

        // Element types named here are not referenced by this library; they bind the dependency
        // property of the given name (the Xceed ColorPicker's colour, the client's password box).
        private static readonly Dictionary<string, string> propertiesByTypeName = new Dictionary<string, string>
        {
            { "ColorPicker", "SelectedColor" },
            { "BindablePasswordBox", "Password" }
        };

        private static readonly string[] selectionPrefixes = { "Selected", "Active", "Current" };

        /// <summary>Sets view.DataContext to viewModel, applies the x:Name conventions (once per
        /// view) and, for a Screen, attaches the view.</summary>
        public static void Bind(object viewModel, DependencyObject view, object context)
        {
            if (view == null) return;
            FrameworkElement root = view as FrameworkElement;
            if (root != null) root.DataContext = viewModel;
            view.SetValue(BoundModelProperty, viewModel);
            if (viewModel == null) return;

            if (!(bool)view.GetValue(ConventionsAppliedProperty))
            {
                view.SetValue(ConventionsAppliedProperty, true);
                Type modelType = viewModel.GetType();
                foreach (FrameworkElement element in NamedElements(view))
                {
                    if (!BindAction(element, view, modelType))
                        BindProperty(element, modelType);
                }
            }

            Screen screen = viewModel as Screen;
            if (screen != null) screen.AttachView(view);
        }

        /// <summary>The named elements of the view's logical tree, not looking inside nested
        /// windows or user controls (each of those is a view of its own) nor the root itself.</summary>
        private static List<FrameworkElement> NamedElements(DependencyObject root)
        {
            List<FrameworkElement> found = new List<FrameworkElement>();
            Queue<DependencyObject> queue = new Queue<DependencyObject>();
            queue.Enqueue(root);
            while (queue.Count > 0)
            {
                DependencyObject current = queue.Dequeue();
                foreach (object child in LogicalTreeHelper.GetChildren(current))
                {
                    DependencyObject d = child as DependencyObject;
                    if (d == null) continue;
                    FrameworkElement element = d as FrameworkElement;
                    if (element != null && !string.IsNullOrEmpty(element.Name)) found.Add(element);
                    if (d is UserControl || d is Window) continue;
                    queue.Enqueue(d);
                }
            }
            return found;
        }

        /// <summary>A control named like a public method of the model calls it: on Click for
        /// buttons and menu items, on MouseLeftButtonUp for other elements. A bool property
        /// Can&lt;Name&gt; drives IsEnabled. Elements with a Message.Attach are left to it.</summary>
        private static bool BindAction(FrameworkElement element, DependencyObject view, Type modelType)
        {
            MethodInfo method = ActionMessage.FindMethods(modelType, element.Name).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            if (method == null) return false;
            if (Message.GetAttach(element) != null) return true;

            List<string> parameters = new List<string>();
            foreach (ParameterInfo p in method.GetParameters())
                parameters.Add(typeof(EventArgs).IsAssignableFrom(p.ParameterType) ? "$eventArgs" : p.Name);

            string eventName = element is ButtonBase || element is MenuItem ? "Click" : "MouseLeftButtonUp";
            ActionMessage message = new ActionMessage(element.Name, parameters, view);
            message.AttachTo(element, eventName);

            PropertyInfo guard = FindProperty(modelType, "Can" + element.Name);
            if (guard != null && (guard.PropertyType == typeof(bool) || guard.PropertyType == typeof(bool?))
                && BindingOperations.GetBindingBase(element, UIElement.IsEnabledProperty) == null)
            {
                element.SetBinding(UIElement.IsEnabledProperty, new Binding(guard.Name) { Mode = BindingMode.OneWay });
            }
            return true;
        }

        private static void BindProperty(FrameworkElement element, Type modelType)
        {
            string[] segments = element.Name.Split('_');
            Type ownerType = modelType;
            PropertyInfo property = null;
            for (int i = 0; i < segments.Length; i++)
            {
                if (segments[i].Length == 0) return;
                if (property != null) ownerType = property.PropertyType;
                property = FindProperty(ownerType, segments[i]);
                if (property == null) return;
            }
            string path = string.Join(".", segments);
            string ownerPath = string.Join(".", segments, 0, segments.Length - 1);
            bool writable = property.GetSetMethod() != null;
            ApplyConvention(element, path, ownerPath, ownerType, property, writable);
        }

        private static void ApplyConvention(FrameworkElement element, string path, string ownerPath, Type ownerType, PropertyInfo property, bool writable)
        {
            BindingMode twoWay = writable ? BindingMode.TwoWay : BindingMode.OneWay;

            for (Type t = element.GetType(); t != null && t != typeof(FrameworkElement); t = t.BaseType)
            {
                string dpName;
                if (propertiesByTypeName.TryGetValue(t.Name, out dpName))
                {
                    FieldInfo field = element.GetType().GetField(dpName + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
                    DependencyProperty dp = field == null ? null : field.GetValue(null) as DependencyProperty;
                    if (dp != null) SetBinding(element, dp, path, twoWay);
                    return;
                }
            }

            if (element is PasswordBox) return;
            if (element is TextBox)
            {
                // Text for a string property reaches the model as it is typed; a number or date
                // is converted when the box loses focus, so a half-typed "1." is not rewritten.
                SetBinding(element, TextBox.TextProperty, path, twoWay,
                    property.PropertyType == typeof(string) ? UpdateSourceTrigger.PropertyChanged : UpdateSourceTrigger.LostFocus);
                return;
            }
            if (element is TextBlock)
            {
                SetBinding(element, TextBlock.TextProperty, path, BindingMode.OneWay);
                return;
            }
            if (element is DatePicker)
            {
                SetBinding(element, DatePicker.SelectedDateProperty, path, twoWay);
                return;
            }
            if (element is Image)
            {
                SetBinding(element, Image.SourceProperty, path, BindingMode.OneWay);
                return;
            }
            if (element is ProgressBar)
            {
                SetBinding(element, RangeBase.ValueProperty, path, BindingMode.OneWay);
                return;
            }
            if (element is ToggleButton)
            {
                SetBinding(element, ToggleButton.IsCheckedProperty, path, twoWay);
                return;
            }
            if (element is Label)
            {
                SetBinding(element, ContentControl.ContentProperty, path, BindingMode.OneWay);
                return;
            }
            ItemsControl items = element as ItemsControl;
            if (items != null)
            {
                // An ItemsControl with items written in XAML keeps them.
                if (items.ItemsSource == null && items.Items.Count == 0)
                    SetBinding(items, ItemsControl.ItemsSourceProperty, path, BindingMode.OneWay);
                Selector selector = items as Selector;
                if (selector != null) BindSelectedItem(selector, property.Name, ownerPath, ownerType);
                TabControl tabs = items as TabControl;
                if (tabs != null)
                {
                    // Each tab shows the view located for its item, headed by its DisplayName.
                    if (tabs.ContentTemplate == null && tabs.ContentTemplateSelector == null)
                        tabs.ContentTemplate = ViewHost.Template;
                    if (tabs.ItemTemplate == null && tabs.ItemTemplateSelector == null && string.IsNullOrEmpty(tabs.DisplayMemberPath))
                        tabs.DisplayMemberPath = "DisplayName";
                }
                return;
            }
            if (element is UserControl || element is Window) return;
            if (element is ContentControl)
            {
                // The content is the view located for the property's value (or the value itself
                // when it has no view, such as a string).
                if (BindingOperations.GetBindingBase(element, ContentControl.ContentProperty) == null)
                    SetBinding(element, ViewHost.ModelProperty, path, BindingMode.OneWay);
            }
        }

        /// <summary>Binds SelectedItem to Selected&lt;Singular&gt;, Active&lt;Singular&gt; or
        /// Current&lt;Singular&gt; beside the collection property, when one exists.</summary>
        private static void BindSelectedItem(Selector selector, string collectionName, string ownerPath, Type ownerType)
        {
            if (BindingOperations.GetBindingBase(selector, Selector.SelectedItemProperty) != null) return;
            foreach (string singular in Singulars(collectionName))
            {
                foreach (string prefix in selectionPrefixes)
                {
                    PropertyInfo selected = FindProperty(ownerType, prefix + singular);
                    if (selected == null) continue;
                    string path = ownerPath.Length == 0 ? selected.Name : ownerPath + "." + selected.Name;
                    BindingMode mode = selected.GetSetMethod() != null ? BindingMode.TwoWay : BindingMode.OneWay;
                    selector.SetBinding(Selector.SelectedItemProperty, new Binding(path) { Mode = mode });
                    return;
                }
            }
        }

        /// <summary>Singular forms to try: Categories gives Category; Items gives Item; Boxes
        /// gives Boxe, then Box.</summary>
        private static IEnumerable<string> Singulars(string name)
        {
            if (name.EndsWith("ies", StringComparison.Ordinal)) yield return name.Substring(0, name.Length - 3) + "y";
            if (name.EndsWith("s", StringComparison.Ordinal)) yield return name.Substring(0, name.Length - 1);
            if (name.EndsWith("es", StringComparison.Ordinal)) yield return name.Substring(0, name.Length - 2);
        }

        private static void SetBinding(FrameworkElement element, DependencyProperty dp, string path, BindingMode mode, UpdateSourceTrigger trigger = UpdateSourceTrigger.Default)
        {
            // A binding written in XAML wins over the convention.
            if (BindingOperations.GetBindingBase(element, dp) != null) return;
            element.SetBinding(dp, new Binding(path) { Mode = mode, UpdateSourceTrigger = trigger });
        }

        /// <summary>The public instance property of that name (the most derived one when a
        /// subclass hides it), or null; indexers are ignored.</summary>
        internal static PropertyInfo FindProperty(Type type, string name)
        {
            PropertyInfo best = null;
            int bestDepth = -1;
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.Name != name || p.GetIndexParameters().Length > 0) continue;
                int depth = 0;
                for (Type t = p.DeclaringType; t != null; t = t.BaseType) depth++;
                if (depth > bestDepth)
                {
                    best = p;
                    bestDepth = depth;
                }
            }
            if (best == null && type.IsInterface)
            {
                foreach (Type parent in type.GetInterfaces())
                {
                    best = FindProperty(parent, name);
                    if (best != null) break;
                }
            }
            return best;
        }
    }

    /// <summary>Hosts the view located for a model: ContentControl conventions and TabControl
    /// content bind Model, and the host's content becomes the model's view (bound to the model),
    /// or the model itself when it has no view.</summary>
    internal static class ViewHost
    {
        public static readonly DependencyProperty ModelProperty =
            DependencyProperty.RegisterAttached("Model", typeof(object), typeof(ViewHost), new PropertyMetadata(null, OnModelChanged));

        private static DataTemplate template;

        public static DataTemplate Template
        {
            get
            {
                if (template == null)
                {
                    FrameworkElementFactory host = new FrameworkElementFactory(typeof(ContentControl));
                    host.SetBinding(ModelProperty, new Binding());
                    template = new DataTemplate { VisualTree = host };
                    template.Seal();
                }
                return template;
            }
        }

        private static void OnModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ContentControl host = d as ContentControl;
            if (host == null) return;
            object model = e.NewValue;
            if (model == null || model is string || model is UIElement || model.GetType().IsValueType
                || ViewLocator.FindViewType(model.GetType()) == null)
            {
                host.Content = model;
                return;
            }
            UIElement view = ViewLocator.LocateForModel(model, host, null);
            ViewModelBinder.Bind(model, view, null);
            host.Content = view;
        }
    }
}
