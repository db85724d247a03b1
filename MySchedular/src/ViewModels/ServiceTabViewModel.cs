/*
 * View model for the service tab, exported for MEF composition, whose partial files all share the
 * fields declared here. LoadData starts the chain: it builds a one-node category tree, and
 * selecting a node loads the category, then its services, then selects a service. Service commands
 * open ServiceEditViewModel as a modal dialog and, once it reports Saved, call RefreshService to
 * rebuild the list with the right item selected. Most data calls go through a new EventDispatcher
 * and show result.Msg in an error popup when Success is false.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Dynamic;
using System.Windows;
using AppEvent.Event;
using AppEvent.Result;
using Caliburn.Micro;
using Dto;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using Other;

namespace MySchedular.ViewModels
{
    [Export(typeof(ServiceTabViewModel))]
    public partial class ServiceTabViewModel : ManagedViewModel<ServiceTabView>
    {
        /// <summary>
        /// Null until assigned from outside; the create method reads SelectedVender.Id and throws
        /// while it is still null.
        /// </summary>
        VenderCfgDto _selectedVender = null;
        /// <summary>
        /// Tree roots bound by the view; LoadData puts exactly one root here.
        /// </summary>
        IList<TreeItem<CatItemDto>> _serviceCats = null;
        CatItemDto _selectedServiceCat = null;
        /// <summary>
        /// Node whose children DoRefreshCat rebuilds; the category commands also update or add
        /// nodes through it.
        /// </summary>
        TreeItem<CatItemDto> _selectedTreeItem = null;
        /// <summary>
        /// Tax list reloaded on each category or service selection; ServiceDetail reads it to name
        /// a service's taxes.
        /// </summary>
        IList<TaxItemDto> _taxs = null;
        BindableCollection<ServiceDto> _services = null;
        ServiceDto _selectedService = null;

        protected override void RefreshView()
        {
        }

        public VenderCfgDto SelectedVender
        {
            get { return _selectedVender; }
            set { _selectedVender = value; }
        }

        public void DoCreateService()
        {
            WaitCursor.Show();
            dynamic windowSettings = new ExpandoObject();
            windowSettings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var viewModel = new ServiceEditViewModel();
            // PrepareData runs before MyService is assigned.
            viewModel.PrepareData();
            viewModel.MyService = new ServiceDto();
            // The new service is tied to both the current vendor and the selected category before
            // the dialog opens.
            viewModel.MyService.VenderId = SelectedVender.Id;
            viewModel.CatId = SelectedServiceCat.Id;
            viewModel.CatName = SelectedServiceCat.Label;
            viewModel.IsCreating = true;
            AppContext.Instance.windowManager.ShowDialog(viewModel, null, windowSettings);
            if(viewModel.Saved)
            {
                // Reselects the new service by the Id the dialog set on it.
                RefreshService(viewModel.MyService.Id);
            }
        }
        public void DoRemoveFromCat()
        {
            // Only the selected service's Id is sent, in ProdIds. Afterwards the list is reloaded
            // with no Id, so the first remaining service is selected.
            var result = (ProdCatEventResult)new EventDispatcher().Dispatch(new ProdCatEvent(ProdCatEvent.MoveProdsToCat) { ProdIds = _selectedService.Id }, null);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            RefreshService(null);
        }
        public void DoMoveServiceToCat()
        {

        }

        /// <summary>
        /// Reloads the services of the selected category and reselects serviceId if it is present in
        /// the new list; otherwise the first item, or null when the list is empty. A failed
        /// dispatch leaves the old list in place with nothing selected.
        /// </summary>
        public void RefreshService(string serviceId)
        {
            // Clearing the selection first is what lets the null check below tell whether
            // serviceId was found.
            SelectedService = null;
            var result = (MyServEventResult)new EventDispatcher().Dispatch(new MyServEvent(MyServEvent.FindByCatId)
            {
                CatId = SelectedServiceCat.Id
            }, null);

            if (result.Success)
            {
                var list = new BindableCollection<ServiceDto>();
                foreach (var dto in result.Services)
                {
                    list.Add(dto);
                }
                Services = list;
                if(!String.IsNullOrEmpty(serviceId))
                foreach (var dto in _services)
                {
                    // The loop does not stop at a match, so if Ids repeat the last match is
                    // selected. With list [a, b, c], "b" selects b and "z" selects a.
                    if (dto.Id.Equals(serviceId))
                        SelectedService = dto;
                }
                if (SelectedService == null)
                    SelectedService = (list.Count > 0) ? list[0] : null;
            }

        }

        public void DoEditService()
        {
            if (SelectedService == null) return;
            WaitCursor.Show();
            dynamic windowSettings = new ExpandoObject();
            windowSettings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            var viewModel = new ServiceEditViewModel();
            viewModel.PrepareData();
            // A fresh copy is fetched from the server so the dialog edits current data; if that
            // fails, no dialog opens.
            var result = (MyServEventResult)new EventDispatcher().Dispatch(new MyServEvent(MyServEvent.Find) { Id = SelectedService.Id }, null);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            viewModel.MyService = result.Service;
            AppContext.Instance.windowManager.ShowDialog(viewModel, null, windowSettings);
            if (viewModel.Saved)
            {
                // Reloading with the same Id keeps the edited service selected when it is still in
                // the category.
                RefreshService(SelectedService.Id);
            }
        }

        /// <summary>
        /// Fills the category tree with the service root and selects it, which lists the services
        /// in no other category.
        /// </summary>
        public void LoadData()
        {
            WaitCursor.Show();
            var result = (ProdCatEventResult)new EventDispatcher().Dispatch(new ProdCatEvent(ProdCatEvent.GetServiceRootCat), null);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            // The root has no ParentNode, so removing it does not move the selection up.
            var root = new TreeItem<CatItemDto>()
            {
                Header = AppResource.SchedulerResource.Label_ServiceCatRoot,
                Data = result.ProdCat,
                ToolTip = AppResource.SchedulerResource.Msg_DoubleClick_To_Refresh
            };
            ServiceCats = new List<TreeItem<CatItemDto>> { root };
            // Selecting the root loads its services and its first level of child categories.
            SetSelectedItem(root);
        }
    }
}
