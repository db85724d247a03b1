/*
 * Backs the tax tab. It loads all tax items through the event dispatcher, keeps one selected item,
 * and derives the button visibility and detail text from that selection. Delete, edit and new each
 * end by calling LoadData with an id, which reloads the list and selects that item, or the first
 * item when the id is not found.
 */
using AppEvent.Event;
using AppEvent.Result;
using Caliburn.Micro;
using Dto;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Dynamic;
using System.Windows;

namespace MySchedular.ViewModels
{
    [Export(typeof(TaxTabViewModel))]
    public class TaxTabViewModel : PropertyChangedBase
    {
        #region properties

        /// <summary>
        /// Collapsed while no item is selected; the view learns of changes only through the
        /// notifications raised in the SelectedTax setter.
        /// </summary>
        public Visibility DeleteBtnVisiblility
        {
            get
            {
                if (_selectedTax == null) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public Visibility EditBtnVisiblility
        {
            get
            {
                if (_selectedTax == null) return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        IList<TaxItemDto> _taxs;
        public IList<TaxItemDto> Taxs
        {
            get { return _taxs; }
            set
            {
                _taxs = value;
                NotifyOfPropertyChange(() => Taxs);
            }
        }

        TaxItemDto _selectedTax;
        public TaxItemDto SelectedTax
        {
            get { return _selectedTax; }
            set
            {
                _selectedTax = value;
                NotifyOfPropertyChange(() => SelectedTax);
                // These computed properties have no setter of their own, so the selection setter
                // must announce them, or the buttons and detail text would keep showing the old
                // state.
                NotifyOfPropertyChange(() => DeleteBtnVisiblility);
                NotifyOfPropertyChange(() => EditBtnVisiblility);
                NotifyOfPropertyChange(() => ItemDetail);
            }
        }
        public string ItemDetail
        {
            get
            {
                if (SelectedTax != null)
                    return SelectedTax.Display;
                return "";
            }
        }

        #endregion

        #region business logic

        /// <summary>
        /// A null or empty id skips the search. A failed dispatch shows the error and leaves the
        /// current list and selection untouched. Example: an id that is absent from three returned
        /// items selects the first of them, and an empty list leaves the selection null.
        /// </summary>
        public void LoadData(string id)
        {
            WaitCursor.Show();
            var result = (TaxItemEventResult)new EventDispatcher().Dispatch(new TaxItemEvent(TaxItemEvent.GetAll), null);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            Taxs = result.TaxItems;
            SelectedTax = null;
            if (!string.IsNullOrEmpty(id))
            {
                foreach (var taxItem in _taxs)
                {
                    if (taxItem.Id.Equals(id))
                    {
                        SelectedTax = taxItem;
                        break;
                    }
                }
            }
            // The selection was cleared on reload, so the first item is picked when the id
            // matched nothing.
            if (_selectedTax == null && _taxs.Count > 0)
            {
                SelectedTax = _taxs[0];
            }
        }

        public void DoDelete()
        {
            WaitCursor.Show();
            TaxItemEventResult result = (TaxItemEventResult)new EventDispatcher().Dispatch(new TaxItemEvent(TaxItemEvent.DeleteById) { ItemId = _selectedTax.Id }, null);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            // If the deleted id no longer comes back in the list, the reload falls back to
            // selecting the first item.
            LoadData(_selectedTax.Id);
        }

        public void DoEdit()
        {
            WaitCursor.Show();
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            TaxEditViewModel vm = new TaxEditViewModel();
            vm.TaxItem = _selectedTax;
            vm.IsCreating = false;
            AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
            // ShowDialog is modal, so Saved is read only after the dialog closes; after a save the
            // list reloads with the edited item selected.
            if (vm.Saved)
            {
                LoadData(vm.TaxItem.Id);
            }
        }

        public void DoNew()
        {
            WaitCursor.Show();
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            TaxEditViewModel vm = new TaxEditViewModel();
            // Its Id is read after saving, so the reload selects the new item only if the dialog
            // has set that Id.
            vm.TaxItem = new TaxItemDto() { Name = "New Tax" };
            vm.IsCreating = true;
            AppContext.Instance.windowManager.ShowDialog(vm, null, settings);
            if (vm.Saved)
            {
                LoadData(vm.TaxItem.Id);
            }
        }
        #endregion
    }
}
