// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: finds the view
// for a view model by transforming the model's full type name (X.ViewModels.FooViewModel becomes
// X.Views.FooView) and creating that type; the bootstrappers add their rule with
// ViewLocator.NameTransformer.AddRule.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace Caliburn.Micro
{
    /// <summary>Regular-expression rules that turn a view model's type name into candidate view
    /// type names.</summary>
    public class NameTransformer
    {
        private class Rule
        {
            public Regex Filter;
            public Regex Pattern;
            public string Replacement;
        }

        private readonly List<Rule> rules = new List<Rule>();

        /// <summary>Adds a rule: names matching globalFilterPattern (or all names when it is null)
        /// and replacePattern give Regex.Replace(name, replacePattern, replaceValue).</summary>
        public void AddRule(string replacePattern, string replaceValue, string globalFilterPattern = null)
        {
            rules.Add(new Rule
            {
                Filter = globalFilterPattern == null ? null : new Regex(globalFilterPattern),
                Pattern = new Regex(replacePattern),
                Replacement = replaceValue
            });
        }

        /// <summary>The candidate names for source, from the most recently added rule first.</summary>
        public IEnumerable<string> Transform(string source)
        {
            List<string> names = new List<string>();
            for (int i = rules.Count - 1; i >= 0; i--)
            {
                Rule rule = rules[i];
                if (rule.Filter != null && !rule.Filter.IsMatch(source)) continue;
                if (!rule.Pattern.IsMatch(source)) continue;
                string name = rule.Pattern.Replace(source, rule.Replacement);
                if (!names.Contains(name)) names.Add(name);
            }
            return names;
        }
    }

    public static class ViewLocator
    {
        /// <summary>Starts with two rules: X.ViewModels.FooViewModel to X.Views.FooView, and
        /// X.FooViewModel to X.FooView.</summary>
        public static readonly NameTransformer NameTransformer = CreateDefaultTransformer();

        private static readonly Dictionary<Type, Type> viewTypes = new Dictionary<Type, Type>();

        private static NameTransformer CreateDefaultTransformer()
        {
            NameTransformer transformer = new NameTransformer();
            transformer.AddRule(@"^(?<name>.*)ViewModel$", "${name}View");
            transformer.AddRule(@"^(?<before>(.*\.)?)ViewModels\.(?<after>(.*\.)?)(?<name>\w+)ViewModel$", "${before}Views.${after}${name}View");
            return transformer;
        }

        /// <summary>A new instance of the view for the model (its constructor runs
        /// InitializeComponent), or a TextBlock saying no view was found.</summary>
        public static UIElement LocateForModel(object model, DependencyObject displayLocation, object context)
        {
            if (model is UIElement) return (UIElement)model;
            return LocateForModelType(model.GetType(), displayLocation, context);
        }

        /// <summary>As LocateForModel, from the model's type; a type with no view of its own uses
        /// its base type's view.</summary>
        public static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            Type viewType = FindViewType(modelType);
            if (viewType == null)
                return new TextBlock { Text = "Cannot find view for " + modelType.FullName + "." };
            return (UIElement)Activator.CreateInstance(viewType);
        }

        /// <summary>The view type for the model type, or null; results are cached.</summary>
        internal static Type FindViewType(Type modelType)
        {
            lock (viewTypes)
            {
                Type cached;
                if (viewTypes.TryGetValue(modelType, out cached)) return cached;
            }
            Type found = null;
            for (Type t = modelType; t != null && t != typeof(object) && found == null; t = t.BaseType)
            {
                if (t.FullName == null) continue;
                string name = t.IsGenericType ? t.FullName.Substring(0, t.FullName.IndexOf('`')) : t.FullName;
                foreach (string candidate in NameTransformer.Transform(name))
                {
                    found = FindType(candidate, t.Assembly);
                    if (found != null) break;
                }
            }
            lock (viewTypes)
            {
                viewTypes[modelType] = found;
            }
            return found;
        }

        private static Type FindType(string fullName, Assembly modelAssembly)
        {
            IEnumerable<Assembly> assemblies = AssemblySource.Instance.Concat(new[] { modelAssembly }).Distinct();
            foreach (Assembly assembly in assemblies)
            {
                Type type = assembly.GetType(fullName, false);
                if (type != null && typeof(UIElement).IsAssignableFrom(type) && !type.IsAbstract
                    && type.GetConstructor(Type.EmptyTypes) != null)
                    return type;
            }
            return null;
        }
    }
}
