/*
 * Backs a tab that lists payment methods. DoRefresh asks the remote event dispatcher for the
 * payment methods and swaps in a new Items collection. DoCreate and DoEdit open a centered modal
 * PayMethodEditViewModel dialog, seeded with a new named DTO or with the selected item's data.
 * Each action first shows the wait cursor and stops early when CheckAccount fails. SelectedItem
 * raises change notifications for itself and for ItemSelected, so bindings that depend on a
 * selection follow it.
 */
using System.ComponentModel.Composition;
using AppResource;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using Caliburn.Micro;
using RemoteDto;
using MySchedular.Com;
using MySchedular.Other;
using MySchedular.Util;
using MySchedular.Views;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManagePayMethodTabViewModel))]
    public class ManagePayMethodTabViewModel : ManagedViewModel<ManagePayMethodTabView>
    {
        private BindableCollection<PayMethodListItemModel> _items;
        private PayMethodListItemModel _selectedItem;


        /// <summary>
        /// Derived from the backing field, so it raises no notification of its own; the
        /// SelectedItem setter raises it instead.
        /// </summary>
        public bool ItemSelected => _selectedItem != null;


        public BindableCollection<PayMethodListItemModel> Items
        {
            get => _items;
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        public PayMethodListItemModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                NotifyOfPropertyChange(() => ItemSelected);
            }
        }

        public void DoRefresh()
        {
            WaitCursor.Show();
            // The selection is cleared before the account check, so it is dropped even when the
            // refresh stops early.
            SelectedItem = null;
            if (!CheckAccount())
            {
                return;
            }

            PaymentEventResult res =
                (PaymentEventResult) new EventDispatcher().Dispatch(
                    new PaymentEvent(PaymentEvent.LoadPaymentMethods));
            if (!res.Success)
            {
                PopUpUtil.Error(res.Msg);
                return;
            }

            BindableCollection<PayMethodListItemModel> items = new BindableCollection<PayMethodListItemModel>();
            foreach (string method in res.PaymentMethods)
            {
            }

            // Items is replaced rather than mutated, so the setter's notification rebinds the
            // list; the first entry is then selected only when the new collection is non-empty.
            Items = items;
            if (_items.Count > 0)
            {
                SelectedItem = _items[0];
            }
        }


        public void DoDelete()
        {
            WaitCursor.Show();

            if (SelectedItem == null)
            {
                return;
            }

            if (!CheckAccount())
            {
                return;
            }

            PopUpUtil.YesOrNo(SchedulerResource.Msg_ConfirmToRemove);
        }

        public void DoEdit()
        {
            WaitCursor.Show();
            if (!CheckAccount())
            {
                return;
            }

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            PayMethodEditViewModel edit = new PayMethodEditViewModel();
            edit.Item = SelectedItem.Data;
            // IsCreating false tells the dialog it is editing the existing DTO taken from the
            // selected row.
            edit.IsCreating = false;
            AppContext.Instance.windowManager.ShowDialog(edit, /*ownerViewModel*/null, settings);
        }

        public void DoCreate()
        {
            WaitCursor.Show();
            if (!CheckAccount())
            {
                return;
            }

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            PayMethodEditViewModel edit = new PayMethodEditViewModel();
            // A new DTO starts with the localized default name, so the dialog opens with a
            // placeholder name already filled in.
            edit.Item = new PaymentMethodDto() {Name = SchedulerResource.C_New};
            edit.IsCreating = true;
            AppContext.Instance.windowManager.ShowDialog(edit, /*ownerViewModel*/null, settings);
        }

        protected override void RefreshView()
        {
        }
    }
}
