/*
 * Sets up Caliburn.Micro to start on LoadingViewModel, find views by namespace convention, and
 * resolve services from a MEF container. The static container is created in Configure, so
 * GetInstance<T> works only after the bootstrapper has configured itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;
using Caliburn.Micro;
using Start.ViewModels;

namespace Start
{
    public class AppBootstrapper : Bootstrapper<LoadingViewModel>
    {
        private static CompositionContainer _container;

        protected override void Configure()
        {
            // Maps, for example, Start.ViewModels.LoadingViewModel to Start.Views.LoadingView by
            // swapping the ViewModels segment for Views and the ViewModel suffix for View. The
            // third pattern limits the rule to names of that shape.
            ViewLocator.NameTransformer.AddRule(
                @"(?<nsbefore>([A-Za-z_]\w*\.)*)?(?<nsvm>ViewModels\.)(?<nsafter>([A-Za-z_]\w*\.)*)(?<basename>[A-Za-z_]\w*)(?<suffix>ViewModel$)",
                @"${nsbefore}Views.${nsafter}${basename}View",
                @"(([A-Za-z_]\w*\.)*)?ViewModels\.([A-Za-z_]\w*\.)*[A-Za-z_]\w*ViewModel$");

            // Catalogs every assembly in AssemblySource.Instance, which Caliburn fills from
            // SelectAssemblies.
            _container = new CompositionContainer(
                new AggregateCatalog(AssemblySource.Instance.Select(x => new AssemblyCatalog(x)).OfType<ComposablePartCatalog>()));

            var batch = new CompositionBatch();

            // These exports are single shared instances. The container exports itself so that
            // parts can import it.
            batch.AddExportedValue<IWindowManager>(new MySchedular.AppWindowManager());
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue(_container);

            _container.Compose(batch);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            // An empty key falls back to the contract name derived from the requested type.
            string contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(serviceType) : key;
            var exports = _container.GetExportedValues<object>(contract);

            // When several parts export the same contract, the first one returned wins.
            if (exports.Count() > 0)
                return exports.First();

            throw new Exception(string.Format("Could not locate any instances of contract {0}.", contract));
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            var contract = AttributedModelServices.GetContractName(serviceType);
            return _container.GetExportedValues<object>(contract);
        }

        protected override void BuildUp(object instance)
        {
            _container.SatisfyImportsOnce(instance);
        }
        
        public static T GetInstance<T>()
        {
            string contract = AttributedModelServices.GetContractName(typeof(T));
            var exports = _container.GetExportedValues<object>(contract);

            // If an export exists but none is castable to T, First throws instead of reaching the
            // message below.
            if (exports.Count() > 0)
                return exports.OfType<T>().First();

            throw new Exception(string.Format("Could not locate any instances of contract {0}.", contract));
        }

        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            // Views and view models are discovered only in this assembly and the one that defines
            // AppViewModel.
            return new[]
                       {
                           Assembly.GetExecutingAssembly(),
                           Assembly.GetAssembly(typeof(MySchedular.ViewModels.AppViewModel))
                       };
        }


    }
}
