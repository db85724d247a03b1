// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: the
// cal:Message.Attach attached property ("[Event PreviewKeyUp] = [Action PreviewKeyUp($eventArgs)]",
// several joined with ';', or the short form "DoSelect" for the element's default event) and the
// action that calls the view model's method when the event fires.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Caliburn.Micro
{
    public static class Message
    {
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached("Attach", typeof(string), typeof(Message), new PropertyMetadata(null, OnAttachChanged));

        // The actions made from the current Attach text, so a new text replaces them.
        private static readonly DependencyProperty ActionsProperty =
            DependencyProperty.RegisterAttached("Actions", typeof(List<ActionMessage>), typeof(Message), new PropertyMetadata(null));

        private static readonly Regex longForm = new Regex(@"^\[\s*Event\s+(?<event>\w+)\s*\]\s*=\s*\[\s*Action\s+(?<action>.+?)\s*\]$");
        private static readonly Regex actionForm = new Regex(@"^(?<name>\w+)\s*(\((?<args>.*)\))?$");

        public static string GetAttach(DependencyObject d)
        {
            return (string)d.GetValue(AttachProperty);
        }

        public static void SetAttach(DependencyObject d, string value)
        {
            d.SetValue(AttachProperty, value);
        }

        private static void OnAttachChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            List<ActionMessage> old = (List<ActionMessage>)d.GetValue(ActionsProperty);
            if (old != null)
                foreach (ActionMessage action in old) action.Detach();

            List<ActionMessage> actions = new List<ActionMessage>();
            string text = e.NewValue as string;
            if (!string.IsNullOrWhiteSpace(text))
            {
                foreach (string part in text.Split(';'))
                {
                    string item = part.Trim();
                    if (item.Length == 0) continue;
                    string eventName = DefaultEvent(d);
                    string actionText = item;
                    Match m = longForm.Match(item);
                    if (m.Success)
                    {
                        eventName = m.Groups["event"].Value;
                        actionText = m.Groups["action"].Value;
                    }
                    Match a = actionForm.Match(actionText);
                    if (!a.Success) throw new FormatException("Cannot parse the message \"" + item + "\".");
                    List<string> parameters = new List<string>();
                    if (a.Groups["args"].Success && a.Groups["args"].Value.Trim().Length > 0)
                        parameters.AddRange(a.Groups["args"].Value.Split(',').Select(p => p.Trim()));
                    ActionMessage action = new ActionMessage(a.Groups["name"].Value, parameters, null);
                    action.AttachTo(d, eventName);
                    actions.Add(action);
                }
            }
            d.SetValue(ActionsProperty, actions);
        }

        /// <summary>Click for buttons and menu items; MouseLeftButtonUp for other elements.</summary>
        private static string DefaultEvent(DependencyObject d)
        {
            // Only buttons and menu items get Click here, and every other element gets
            // MouseLeftButtonUp, unlike Caliburn.Micro, whose element conventions give a text box
            // TextChanged and a selector SelectionChanged.
            return d is ButtonBase || d is MenuItem ? "Click" : "MouseLeftButtonUp";
        }
    }

    /// <summary>Calls a view model method when an element's event fires. Parameters are
    /// $eventArgs, $dataContext, $source or $this, the name of an element in the same view (its
    /// value: Text, IsChecked, SelectedItem, ...), or a literal; a name that is no element gives the
    /// parameter's default value.</summary>
    internal class ActionMessage
    {
        private readonly string methodName;
        private readonly List<string> parameters;
        // For x:Name actions, the view whose bound model is the target; for Message.Attach, null:
        // the target is the nearest model up the tree that has the method.
        private readonly DependencyObject view;
        private DependencyObject source;
        private EventInfo eventInfo;
        private Delegate handler;

        public ActionMessage(string methodName, List<string> parameters, DependencyObject view)
        {
            this.methodName = methodName;
            this.parameters = parameters;
            this.view = view;
        }

        public void AttachTo(DependencyObject element, string eventName)
        {
            source = element;
            eventInfo = element.GetType().GetEvent(eventName, BindingFlags.Public | BindingFlags.Instance);
            if (eventInfo == null)
                throw new InvalidOperationException("No event " + eventName + " on " + element.GetType().FullName + ".");
            MethodInfo invoke = typeof(ActionMessage).GetMethod("OnEvent", BindingFlags.NonPublic | BindingFlags.Instance);
            handler = Delegate.CreateDelegate(eventInfo.EventHandlerType, this, invoke);
            eventInfo.AddEventHandler(element, handler);
        }

        public void Detach()
        {
            if (eventInfo != null && source != null) eventInfo.RemoveEventHandler(source, handler);
        }

        private void OnEvent(object sender, EventArgs e)
        {
            // An x:Name action on a parent menu item does not run for a click that bubbles up from
            // one of its sub-items.
            RoutedEventArgs routed = e as RoutedEventArgs;
            if (view != null && source is MenuItem && routed != null && routed.Source != source) return;

            object target;
            // No guard is consulted here, unlike Caliburn.Micro, which looks for a Can-prefixed
            // property or method beside the action, disables the element while it is false and
            // skips the call.
            MethodInfo method = FindTarget(out target);
            if (method == null)
                throw new InvalidOperationException("No target found for method " + methodName + ".");

            ParameterInfo[] infos = method.GetParameters();
            object[] values = new object[infos.Length];
            for (int i = 0; i < infos.Length; i++)
                values[i] = WindowManager.ConvertValue(ParameterValue(parameters[i], e), infos[i].ParameterType)
                            ?? DefaultOf(infos[i].ParameterType);

            object result;
            try
            {
                result = method.Invoke(target, values);
            }
            catch (TargetInvocationException ex)
            {
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }

            IEnumerable<IResult> results = result as IEnumerable<IResult>;
            if (results != null)
                foreach (IResult r in results) r.Execute(source);
        }

        private MethodInfo FindTarget(out object target)
        {
            if (view != null)
            {
                target = view.GetValue(ViewModelBinder.BoundModelProperty);
                return target == null ? null : Pick(target);
            }
            for (DependencyObject d = source; d != null; d = Parent(d))
            {
                object candidate = d.GetValue(ViewModelBinder.BoundModelProperty);
                FrameworkElement fe = d as FrameworkElement;
                if (candidate == null && fe != null) candidate = fe.DataContext;
                if (candidate == null) continue;
                MethodInfo method = Pick(candidate);
                if (method != null)
                {
                    target = candidate;
                    return method;
                }
            }
            target = null;
            return null;
        }

        private MethodInfo Pick(object target)
        {
            return FindMethods(target.GetType(), methodName).FirstOrDefault(m => m.GetParameters().Length == parameters.Count);
        }

        internal static IEnumerable<MethodInfo> FindMethods(Type type, string name)
        {
            return type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .Where(m => m.Name == name && !m.IsSpecialName && !m.IsGenericMethodDefinition && m.DeclaringType != typeof(object));
        }

        private static DependencyObject Parent(DependencyObject d)
        {
            DependencyObject parent = LogicalTreeHelper.GetParent(d);
            if (parent == null && (d is Visual || d is System.Windows.Media.Media3D.Visual3D)) parent = VisualTreeHelper.GetParent(d);
            return parent;
        }

        private object ParameterValue(string token, EventArgs e)
        {
            FrameworkElement element = source as FrameworkElement;
            // $view and $executionContext, which Caliburn.Micro also accepts, are not special
            // here: such a token fails the identifier test below and is passed on as literal text.
            switch (token.ToLowerInvariant())
            {
                case "$eventargs": return e;
                case "$datacontext": return element == null ? null : element.DataContext;
                case "$source":
                case "$this": return source;
            }
            if (token.Length >= 2 && (token[0] == '\'' || token[0] == '"') && token[token.Length - 1] == token[0])
                return token.Substring(1, token.Length - 2);

            FrameworkElement named = FindElement(token);
            if (named != null) return ElementValue(named);
            // An identifier that names no element (as an x:Name action's parameter name) gives the
            // default value; anything else is a literal.
            return Regex.IsMatch(token, @"^[A-Za-z_]\w*$") && !IsBoolLiteral(token) ? null : token;
        }

        private static bool IsBoolLiteral(string token)
        {
            return token.Equals("true", StringComparison.OrdinalIgnoreCase) || token.Equals("false", StringComparison.OrdinalIgnoreCase);
        }

        private FrameworkElement FindElement(string name)
        {
            FrameworkElement start = (view ?? source) as FrameworkElement;
            if (start == null) return null;
            try
            {
                return start.FindName(name) as FrameworkElement;
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        private static object ElementValue(FrameworkElement element)
        {
            if (element is TextBox) return ((TextBox)element).Text;
            if (element is PasswordBox) return ((PasswordBox)element).Password;
            if (element is ToggleButton) return ((ToggleButton)element).IsChecked;
            if (element is Selector) return ((Selector)element).SelectedItem;
            if (element is DatePicker) return ((DatePicker)element).SelectedDate;
            if (element is RangeBase) return ((RangeBase)element).Value;
            if (element is TextBlock) return ((TextBlock)element).Text;
            if (element is ContentControl) return ((ContentControl)element).Content;
            return element.DataContext;
        }

        private static object DefaultOf(Type type)
        {
            return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
        }
    }
}
