/*
 * Sets up Caliburn.Micro with a MEF container so that LoadingViewModel becomes the startup root
 * and each view model finds its view by namespace. Configure must run before any lookup: it adds
 * the naming rule, builds the container from the AssemblySource assemblies and registers the
 * shared services. GetInstance then answers every lookup from that container.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using MyServer.ViewModels;
using MyServer.Views;
using System.Windows;
using Caliburn.Micro;
using Dto;

namespace MyServer
{
    public class AppBootstrapper : Bootstrapper<LoadingViewModel>
    {
        #region Overrides

        protected override void Configure()
        {

            // Maps a view model name to its view by replacing the ViewModels namespace segment
            // with Views and the ViewModel suffix with View. For example,
            // MyServer.ViewModels.LoadingViewModel becomes MyServer.Views.LoadingView. The third
            // pattern limits the rule to names of that shape.
            ViewLocator.NameTransformer.AddRule(
                                                @"(?<nsbefore>([A-Za-z_]\w*\.)*)?(?<nsvm>ViewModels\.)(?<nsafter>([A-Za-z_]\w*\.)*)(?<basename>[A-Za-z_]\w*)(?<suffix>ViewModel$)",
                                                @"${nsbefore}Views.${nsafter}${basename}View",
                                                @"(([A-Za-z_]\w*\.)*)?ViewModels\.([A-Za-z_]\w*\.)*[A-Za-z_]\w*ViewModel$"
                );
            container = new CompositionContainer(new AggregateCatalog(AssemblySource.Instance.Select(x => new AssemblyCatalog(x)).OfType<ComposablePartCatalog>()));

            var batch = new CompositionBatch();
            batch.AddExportedValue<IWindowManager>(new AppWindowManager());
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            // Exports the container itself, so composed parts can import it.
            batch.AddExportedValue(container);

            container.Compose(batch);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            // A null or empty key falls back to the type's MEF contract name. When several parts
            // export the contract, only the first one is returned.
            string contract = string.IsNullOrEmpty(key) ? AttributedModelServices.GetContractName(serviceType) : key;
            var exports = container.GetExportedValues<object>(contract);
            if (exports.Count()>0)
                return exports.First();
            throw new Exception(string.Format("Could not locate any instances of contract {0}.", contract));
        }

        #endregion
        private CompositionContainer container;
    }
}
