/*
 * Category tree for the service tab and the chain that runs when a node is chosen. SetSelectedItem
 * stores the node and calls DoRefreshCat. DoRefreshCat reloads the category, which through the
 * SelectedServiceCat setter loads taxes and services, and then replaces the node's children with
 * those from the server. The tree is therefore filled one level at a time as nodes are selected,
 * and double-clicking the selected node reloads it. Timing for each stage is written to the debug
 * log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Dto;
using MySchedular.Com;
using MySchedular.Util;
using Other;
using System.Windows;
using Caliburn.Micro;
using Common.Util;

namespace MySchedular.ViewModels
{
    public partial class ServiceTabViewModel : ManagedViewModel<MySchedular.Views.ServiceTabView>
    {
        public IList<TreeItem<CatItemDto>> ServiceCats
        {
            get { return _serviceCats; }
            set
            {
                _serviceCats = value;
                NotifyOfPropertyChange(() => ServiceCats);
            }
        }

        public CatItemDto SelectedServiceCat
        {
            get { return _selectedServiceCat; }
            set
            {
                WaitCursor.Show();
                DateTime t1 = DateTime.Now;
                _selectedServiceCat = value;
                // Taxes are loaded before the services so ServiceDetail can use them once a
                // service is selected.
                var taxResult = (TaxItemEventResult)new EventDispatcher().Dispatch(new TaxItemEvent(TaxItemEvent.GetAll), null);
                if (taxResult.Success)
                {
                    _taxs = taxResult.TaxItems;
                }
                DateTime t2 = DateTime.Now;
                // The new value must not be null, because its Id is read here to find the
                // services.
                var result = (MyServEventResult)new EventDispatcher().Dispatch(new MyServEvent(MyServEvent.FindByCatId) { CatId = SelectedServiceCat.Id }, null);
                DateTime t3;
                // If the lookup fails, Services and SelectedService keep their previous values
                // while the category has already changed.
                if (result.Success)
                {
                    BindableCollection<ServiceDto> services = new BindableCollection<ServiceDto>();
                    foreach (var service in result.Services)
                    {
                        services.Add(service);
                    }
                    Services = services;
                    // Selecting the first service goes through the SelectedService setter, which
                    // fetches taxes again.
                    SelectedService = (services.Count > 0) ? services[0] : null;
                }
                t3 = DateTime.Now;
                // t2 to t3 covers only the service lookup; the log further down covers the whole
                // setter from t1.
                AppUtil.Log(LogLevel.DEBUG, "Time used: " + ((t3.Subtract(t2)).TotalMilliseconds).ToString(), "SetSelectedCat.SetService");
                // These notifications are raised after the services load, so every flag depends on
                // the final category and service.
                NotifyOfPropertyChange(() => SelectedServiceCat);
                NotifyOfPropertyChange(() => CatPath);
                NotifyOfPropertyChange(() => CatNotReadOnly);
                NotifyOfPropertyChange(() => LockVisible);
                NotifyOfPropertyChange(() => UnlockVisible);
                NotifyOfPropertyChange(() => ServiceNotReadOnly);
                NotifyOfPropertyChange(() => ServiceRemovable);
                NotifyOfPropertyChange(() => ServiceEditable);
                NotifyOfPropertyChange(() => CanCreateServie);
                DateTime t4 = DateTime.Now;
                AppUtil.Log(LogLevel.DEBUG, "Time used: " + ((t4.Subtract(t1)).TotalMilliseconds).ToString(), "SetSelectedCat");

                Application.Current.Dispatcher.Invoke(new System.Action(() =>
                {

                }));
            }
        }

        public void SetSelectedItem(TreeItem<CatItemDto> item)
        {
            WaitCursor.Show();
            // The node must be stored before DoRefreshCat, which reads its Data.Id and rebuilds
            // its Items.
            _selectedTreeItem = item;
            DoRefreshCat();
        }

        public void DoubleClickCat(TreeItem<CatItemDto> item)
        {
            if (this.SelectedServiceCat == null) return;
            // Ids are compared, so a double-click only acts on the node whose category is already
            // selected; it then reloads that node and its children.
            if (!this.SelectedServiceCat.Id.Equals(item.Data.Id)) return;
            SetSelectedItem(item);
        }

        public void DoRefreshCat()
        {
            DateTime t0 = DateTime.Now;
            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {

            }));

            var result = (ProdCatEventResult)new EventDispatcher().Dispatch(new ProdCatEvent(ProdCatEvent.GetCatById) { CatId = _selectedTreeItem.Data.Id }, null);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            // The server copy is used rather than the node's Data, so lock state and Parents are
            // current. This setter also loads the services.
            SelectedServiceCat = result.ProdCat;
            result = (ProdCatEventResult)new EventDispatcher().Dispatch(new ProdCatEvent(ProdCatEvent.GetChildCats) { CatId = _selectedTreeItem.Data.Id }, null);
            // If the child lookup fails, the category is already selected but the node keeps its
            // old children.
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            // Children are cleared and rebuilt on each refresh. Each new node points back through
            // ParentNode, which DoRemoveCat uses to move up after a delete.
            _selectedTreeItem.Items.Clear();
            foreach (var item in result.ProdCats)
            {
                _selectedTreeItem.Items.Add(new TreeItem<CatItemDto>()
                {
                    ParentNode = _selectedTreeItem,
                    Header = item.Label,
                    Data = item,
                    ToolTip = SchedulerResource.Msg_DoubleClick_To_Refresh
                });
            }
            DateTime t1 = DateTime.Now;
            AppUtil.Log(LogLevel.DEBUG, "Time used: " + ((t1.Subtract(t0)).TotalMilliseconds).ToString(), "RefreshCat");

            Application.Current.Dispatcher.Invoke(new System.Action(() =>
            {

            }));
        }
    }
}
