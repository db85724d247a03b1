/*
 * Runs a dialog for picking one employee resource from the list that the caller puts into
 * EmployeeResources. SelectResource confirms only when a row is selected; DoOk clears IsCancelled
 * and closes. DoClose and Escape close with IsCancelled still true, so the caller checks the flag
 * after the dialog returns.
 */
using AppResource;
using AppEvent.Event;
using AppEvent.Result;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using Dto;
using MySchedular.Com;

namespace MySchedular.ViewModels
{
    [Export(typeof(ResourceSelectViewModel))]
    public class ResourceSelectViewModel : Screen
    {
        private string _displayName = SchedulerResource.DisplayName_ResourceSelect;
        /// <summary>
        /// Only DoOk sets this to false.
        /// </summary>
        public bool IsCancelled = true;

        private BindableCollection<ResourceInfoDto> _resources;

        public override string DisplayName
        {
            get { return _displayName;}
            set { _displayName = value; }
        }

        public BindableCollection<ResourceInfoDto> EmployeeResources
        {
            get { return _resources; }
            set
            {
                _resources = value;
                NotifyOfPropertyChange(() => EmployeeResources);
            }
        }

        private ResourceInfoDto _selectedResource;
        public ResourceInfoDto SelectedEmployeeResource
        {
            get { return _selectedResource; }
            set
            {
                _selectedResource = value;
                NotifyOfPropertyChange(() => SelectedEmployeeResource);
            }
        }

        public void SelectResource()
        {
            // With no selection nothing happens, so the dialog stays open.
            if (SelectedEmployeeResource == null)
                return;
            DoOk();
        }

        public void DoOk()
        {
            IsCancelled = false;
            TryClose();
        }

        public void DoClose()
        {
            TryClose();
        }

        /// <summary>
        /// Only Escape is handled here; other keys are ignored.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            { 
                DoClose();
            }
        }
    }
}
