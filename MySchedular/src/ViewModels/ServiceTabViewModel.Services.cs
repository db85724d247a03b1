/*
 * Service list, selected service and the text describing that service. Setting SelectedService
 * reloads the full tax list and raises notifications for the detail text and the flags that depend
 * on a selected service. ServiceDetail then pairs the service's tax ids with that list.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Caliburn.Micro;
using MySchedular.Com;
using AppEvent.Event;
using AppEvent.Result;
using MySchedular.Util;
using Dto;
using Other;
using System.Windows;
using Common.Util;

namespace MySchedular.ViewModels
{
    public partial class ServiceTabViewModel : ManagedViewModel<MySchedular.Views.ServiceTabView>
    {
        public BindableCollection<ServiceDto> Services
        {
            get
            {
                return _services;
            }
            set
            {
                // The whole collection is replaced rather than edited, so bindings pick up the new
                // list through this notification.
                _services = value;
                NotifyOfPropertyChange(() => Services);
            }
        }

        public ServiceDto SelectedService
        {
            get { return _selectedService; }
            set
            {
                WaitCursor.Show();
                _selectedService = value;
                // Taxes are fetched again on every selection, including null. A failed fetch keeps
                // the previous _taxs.
                var taxResult = (TaxItemEventResult)new EventDispatcher().Dispatch(new TaxItemEvent(TaxItemEvent.GetAll), null);
                if (taxResult.Success)
                {
                    _taxs = taxResult.TaxItems;
                }
                NotifyOfPropertyChange(() => SelectedService);
                NotifyOfPropertyChange(() => ServiceDetail);
                NotifyOfPropertyChange(() => ServiceNotReadOnly);
                NotifyOfPropertyChange(() => ServiceRemovable);
                NotifyOfPropertyChange(() => ServiceEditable);
            }
        }

        /// <summary>
        /// Description, then one line per tax the service has, e.g. "VAT (5%)"; empty when nothing
        /// is selected. With no tax list loaded no tax lines are added.
        /// </summary>
        public string ServiceDetail
        {
            get
            {
                if (_selectedService == null) return "";
                List<string> taxs = new List<string>();
                foreach (var item in _taxs ?? new List<TaxItemDto>())
                {
                    if (_selectedService != null && _selectedService.HasTax(item.Id)) 
                    {
                        // Only taxes in the loaded list whose Id the service reports through
                        // HasTax are named.
                        taxs.Add(item.Name + " (" + item.TaxValue + "%)");
                    }
                }
                // With no matching taxes, string.Join returns "", so the text is the description
                // followed by a trailing "\r\n".
                return _selectedService.Desc + "\r\n" + (string.Join("\r\n", taxs));
            }
        }
    }
}
