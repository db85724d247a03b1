/*
 * Backs the tax-rate tab: it loads the tax list through the event dispatcher, wraps each returned
 * item for display and tracks which row is selected. Create and edit open a modal TaxEditViewModel
 * dialog, and only when it reports Saved is the change sent to the dispatcher. A delete, once
 * confirmed, reloads the whole list. Every action checks the dispatcher's Success flag, shows its
 * message in an error popup on failure and stops there. Replacing the list or the selection raises
 * change notifications, so the view stays bound to the current state.
 */
using Caliburn.Micro;
using MySchedular.Com;
using MySchedular.Other;
using MySchedular.Util;
using MySchedular.Views;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using RemoteDto;
using System;
using System.ComponentModel.Composition;
using System.Dynamic;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManageTaxTabViewModel))]
    public class ManageTaxTabViewModel : ManagedViewModel<ManageTaxTabView>
    {
        public override string DisplayName
        {
            get
            {
                return AppResource.SchedulerResource.C_TaxRate;
            }
        }
        /// <summary>
        /// Derived from the selection, so it has no setter; the SelectedTax setter raises its
        /// notification instead.
        /// </summary>
        public bool ItemSelected
        {
            get
            {
                return _selectedTax != null;
            }
        }
        private BindableCollection<TaxListItemModel> _taxs;
        public BindableCollection<TaxListItemModel> Taxs
        {
            get
            {
                return _taxs;
            }
            set
            {
                _taxs = value;
                NotifyOfPropertyChange(() => Taxs);
            }
        }
        private TaxListItemModel _selectedTax;
        public TaxListItemModel SelectedTax
        {
            get
            {
                return _selectedTax;
            }
            set
            {
                _selectedTax = value;
                NotifyOfPropertyChange(() => SelectedTax);
                // Without this second notification, controls bound to ItemSelected would stay
                // stale when the selection changes.
                NotifyOfPropertyChange(() => ItemSelected);
            }
        }
        public void DoRefresh()
        {
            WaitCursor.Show();
            // The selection is cleared before the request, so a failed load leaves nothing
            // selected while the old rows stay in the list.
            SelectedTax = null;
            TaxItemEventResult result = (TaxItemEventResult)new EventDispatcher().Dispatch(new TaxItemEvent(TaxItemEvent.GetAll));
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            // A new collection is built and swapped in as a whole, so the view gets one Taxs
            // notification rather than one per item.
            BindableCollection<TaxListItemModel> list = new BindableCollection<TaxListItemModel>();
            foreach (TaxItemDto e in result.TaxItems)
            {
                list.Add(new TaxListItemModel { Data = e });
            }
            Taxs = list;
            // With one or more rows the first is selected, for example the row at index 0 of
            // three; an empty result leaves SelectedTax null.
            if (_taxs.Count > 0)
            {
                SelectedTax = _taxs[0];
            }
        }
        public void DoDelete()
        {
            WaitCursor.Show();
            if (!CheckAccount())
            {
                return;
            }
            if (SelectedTax == null)
            {
                return;
            }
            // The delete is sent only after the user answers yes; a no leaves the list untouched.
            if (PopUpUtil.YesOrNo(AppResource.SchedulerResource.Msg_ConfirmToRemove))
            {
                TaxItemEventResult result = (TaxItemEventResult)new EventDispatcher().Dispatch(new TaxItemEvent(TaxItemEvent.Delete) { ItemId = SelectedTax.Data.Id });
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
                // A successful delete reloads the list from the dispatcher rather than removing
                // the row locally, which also resets the selection to the first row.
                DoRefresh();
            }
        }
        public void DoEdit()
        {
            WaitCursor.Show();
            if (!CheckAccount())
            {
                return;
            }
            if (SelectedTax == null)
            {
                return;
            }
            // The window manager applies these dynamic properties to the dialog window, here to
            // center it on the screen.
            dynamic windowSetting = new ExpandoObject();
            windowSetting.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            TaxEditViewModel view = new TaxEditViewModel();
            // The dialog is given the selected row's own DTO object, not a copy made here.
            view.TaxItem = _selectedTax.Data;
            view.IsCreating = false;
            // ShowDialog blocks until the dialog closes, so Saved is read only after the user has
            // finished.
            Com.AppContext.Instance.windowManager.ShowDialog(view, null, windowSetting);
            if (view.Saved)
            {
                TaxItemEventResult result = (TaxItemEventResult)new EventDispatcher().Dispatch(new TaxItemEvent(TaxItemEvent.Update) { TaxItem =view.TaxItem});
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
                // The returned item replaces the row's data, so the row shows what the dispatcher
                // sent back rather than the edited copy.
                SelectedTax.Data = result.TaxItem;
            }
        }
        public void DoCreate()
        {
            WaitCursor.Show();
            if (!CheckAccount())
            {
                return;
            }
            dynamic windowSetting = new ExpandoObject();
            windowSetting.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            TaxEditViewModel view = new TaxEditViewModel();
            // New entries start with a placeholder name, which the user can change in the dialog.
            view.TaxItem = new TaxItemDto { Name= "New Tax"} ;
            view.IsCreating = true;
            Com.AppContext.Instance.windowManager.ShowDialog(view, null, windowSetting);
            if (view.Saved)
            {
                TaxItemEventResult result = (TaxItemEventResult)new EventDispatcher().Dispatch(new TaxItemEvent(TaxItemEvent.Create) { TaxItem = view.TaxItem });
                if (!result.Success)
                {
                    PopUpUtil.Error(result.Msg);
                    return;
                }
                TaxListItemModel model = new TaxListItemModel { Data = result.TaxItem };
                // The created item is appended and selected without a reload, so it appears at the
                // end of the current list.
                Taxs.Add(model);
                SelectedTax = model;
            }
        }
        protected override void RefreshView()
        {
        }
    }
}
