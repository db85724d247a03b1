// Stand-in for Caliburn.Micro's WPF part, written from this repository's callers: the
// bootstrapper an App.xaml creates as a resource (<local:AppBootstrapper x:Key="bootstrapper"/>).
// At application startup it fills AssemblySource from SelectAssemblies, runs Configure, and shows
// TRootModel (from GetInstance) through the IWindowManager that GetInstance returns.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Caliburn.Micro
{
    public class Bootstrapper<TRootModel>
    {
        public Bootstrapper()
        {
            // No application (a test, or a designer): nothing to hook.
            Application app = Application.Current;
            if (app != null) app.Startup += OnStartup;
        }

        /// <summary>Fills AssemblySource, configures, then shows the root model.</summary>
        protected virtual void OnStartup(object sender, StartupEventArgs e)
        {
            foreach (Assembly assembly in SelectAssemblies())
                if (!AssemblySource.Instance.Contains(assembly)) AssemblySource.Instance.Add(assembly);
            Configure();

            IWindowManager windowManager = GetInstance(typeof(IWindowManager), null) as IWindowManager ?? new WindowManager();
            windowManager.ShowWindow(GetInstance(typeof(TRootModel), null));
        }

        /// <summary>Sets up the container; runs once AssemblySource is filled.</summary>
        protected virtual void Configure()
        {
        }

        /// <summary>An instance of the service; by default a new instance of a concrete type, a
        /// WindowManager for IWindowManager, and null otherwise.</summary>
        protected virtual object GetInstance(Type serviceType, string key)
        {
            if (serviceType == typeof(IWindowManager)) return new WindowManager();
            if (serviceType.IsAbstract || serviceType.IsInterface) return null;
            return Activator.CreateInstance(serviceType);
        }

        /// <summary>All instances of the service; by default the one GetInstance gives.</summary>
        protected virtual IEnumerable<object> GetAllInstances(Type serviceType)
        {
            object instance = GetInstance(serviceType, null);
            return instance == null ? Enumerable.Empty<object>() : new[] { instance };
        }

        /// <summary>Satisfies the instance's imports; by default nothing.</summary>
        protected virtual void BuildUp(object instance)
        {
        }

        /// <summary>The assemblies holding the view models and views; by default the assembly of
        /// the bootstrapper's own class.</summary>
        protected virtual IEnumerable<Assembly> SelectAssemblies()
        {
            return new[] { GetType().Assembly };
        }
    }
}
