/*
 * Generic selection dialog view model that shows a list of identifiable items and reports whether
 * the user confirmed a choice. IsCancelled starts true and only DoOk clears it, so closing by
 * Escape or DoClose leaves it set; callers read it and SelectedItem after the dialog closes.
 * IsItemSelected is derived from SelectedItem and is re-announced whenever Items or SelectedItem
 * changes.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows.Input;
using AppResource;
using Caliburn.Micro;
using MySchedular.Views;
using RemoteDto;


namespace MySchedular.ViewModels
{
    public class ServiceSelectViewModel<TDto> : ManagedViewModel<ServiceSelectView> where TDto : IdentifiableDto
    {
        private string _displayName = AppResource.SchedulerResource.DisplayName_ServiceSelect;

        public bool IsCancelled = true;
        
        public override string DisplayName {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        private IList<TDto> _items;
        public IList<TDto> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
                NotifyOfPropertyChange(() => IsItemSelected);
            }
        }

        private TDto _selectedItem;
        public TDto SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(()=>SelectedItem);
                NotifyOfPropertyChange(() => IsItemSelected);
            }
        }
        
        public void DoSelect()
        {
            // Does nothing when nothing is selected, whereas calling DoOk directly confirms even
            // with no selection.
            if (SelectedItem == null) return;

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

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Escape closes the dialog as cancelled.
            if (e.Key.Equals(Key.Escape))
                DoClose();
        }

        /// <summary>
        /// Empty override: this dialog does no refresh work.
        /// </summary>
        protected override void RefreshView()
        {
        }

        public bool IsItemSelected
        {
            get {
                return SelectedItem != null;
            }
        }

    }
}
