/*
 * A Caliburn.Micro view model backs a tab that searches invoices by date range and payment status,
 * and acts on the invoice selected in the view's data grid. LoadData fills the status combo box,
 * so it has to run before DoSearch or DoClear, which read SelectedShow and Shows. DoSearch picks
 * an InvoiceEvent from SelectedShow.Id, dispatches it and copies the returned items into Items.
 * OpenInvoice, DoPayment and DoDelete each check a permission, read the grid's selected row and
 * dispatch further events. Each dispatch uses a new EventDispatcher, and searches and payments are
 * scoped by the current user's vendor id.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using Caliburn.Micro;
using AppEvent.Event;
using MySchedular.Com;
using MySchedular.Util;
using AppEvent.Result;
using Dto;
using System.Windows;
using Common;

namespace MySchedular.ViewModels
{
    [Export(typeof(InvoiceManageTabViewModel))]
    public class InvoiceManageTabViewModel : ManagedViewModel<Views.InvoiceManageTabView>
    {
        //Search Criteria.
        private DateTime? _startDate = DateTime.Now;
        private DateTime? _endDate = DateTime.Now;

        /// <summary>
        /// Items is what the grid shows; DoSearch replaces it with a new collection and DoClear
        /// sets it to null.
        /// </summary>
        BindableCollection<InvoiceItem> _item;
        BindableCollection<ComboBoxListItem> _shows;
        /// <summary>
        /// The selected status's Id is one of the three keys built in LoadData, and DoSearch
        /// matches on that string exactly.
        /// </summary>
        ComboBoxListItem _selectedShow;

        /// <summary>
        /// Nothing is reloaded when the view is refreshed; data changes only through the actions
        /// below.
        /// </summary>
        protected override void RefreshView()
        {

        }

        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                NotifyOfPropertyChange(() => StartDate);
            }
        }

        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                NotifyOfPropertyChange(() => EndDate);
            }
        }

        public BindableCollection<InvoiceItem> Items
        {
            get { return _item; }
            set
            {
                _item =  value;
                NotifyOfPropertyChange(() => Items);
            }
        }
        public BindableCollection<ComboBoxListItem> Shows
        {
            get { return _shows; }
            set
            {
                _shows = value;
                NotifyOfPropertyChange(() => Shows);
            }
        }

        public ComboBoxListItem SelectedShow
        {
            get { return _selectedShow; }
            set
            {
                _selectedShow = value;

                NotifyOfPropertyChange(() => SelectedShow);
            }
        }

        public void DoSearch(){
            WaitCursor.Show();

            InvoiceEventResult result = null;
            // The three checks are separate ifs rather than an else chain, but the Ids are
            // distinct, so at most one dispatch runs for a given selection.
            if (SelectedShow.Id.Equals("All"))
            {
                // The dispatcher's result is cast to InvoiceEventResult, and its InvoiceItems are
                // read below; the event carries the date range and the user's vendor id.
                result = (InvoiceEventResult)new MySchedular.Util.EventDispatcher().Dispatch(
                  new InvoiceEvent(InvoiceEvent.GetAllInvoiceItem)
                  {
                      StartDate = this.StartDate,
                      EndDate = this.EndDate,
                      VenderId = CurrentUser.Vender.Id
                  }
                  );

            }

            if (SelectedShow.Id.Equals("Paid"))
            {
                result = (InvoiceEventResult)new MySchedular.Util.EventDispatcher().Dispatch(
                  new InvoiceEvent(InvoiceEvent.GetPaidItem)
                  {
                      StartDate = this.StartDate,
                      EndDate = this.EndDate,
                      VenderId = CurrentUser.Vender.Id
                  }
                  );

            }
            if (SelectedShow.Id.Equals("UnPaid/WithBalance"))
            {
                result = (InvoiceEventResult)new MySchedular.Util.EventDispatcher().Dispatch(
                  new InvoiceEvent(InvoiceEvent.GetItemWithBalance)
                  {
                      StartDate = this.StartDate,
                      EndDate = this.EndDate,
                      VenderId = CurrentUser.Vender.Id
                  }
                  );

            }


            //Load to list of results.
            BindableCollection<InvoiceItem> items = new BindableCollection<InvoiceItem>();
            // The items are copied into a fresh collection and assigned through the Items setter,
            // so the grid gets one property-change notification and a new source instead of
            // per-item updates.
            foreach (InvoiceItem item in result.InvoiceItems)
            {
                items.Add(item);
            }
            Items = items;           
        }

        public void DoClear()
        {
            Items = null;
            StartDate = DateTime.Now;
            EndDate = DateTime.Now;
            // Index 2 is the "UnPaid/WithBalance" entry in LoadData's order, so clearing selects
            // that status rather than LoadData's default of "All".
            SelectedShow = Shows[2];
        }

        public void OpenInvoice()
        {
            // The permission is checked before anything else, so a denied user gets the access
            // message even with no row selected.
            if (!HasPermission(Permission.InvoiceEditPayment))
            {
                PopUpUtil.AccessDeny(Permission.InvoiceEditPayment);
                return;
            }


            // The grid is reached through the concrete view type, so this view model only works
            // with that view, and the selection is read from the control rather than from a bound
            // property.
            var grid = ((Views.InvoiceManageTabView)this.GetView()).
                _dataGrid;

            if (grid.SelectedItem == null)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.Msg_PleaseSelectItem);
                return;
            }
            try
            {
                WaitCursor.Show();
                // Only the selected row's Id is passed on; any exception while opening is shown as
                // an error message instead of propagating.
                InvoiceUtil.OpenInvoice(((InvoiceItem)grid.SelectedItem).Id);
            }
            catch (Exception e)
            {
                PopUpUtil.Error(e.Message);
            }
        }

        public void DoPayment()
        {
            if (!HasPermission(Permission.Payment))
            {
                PopUpUtil.AccessDeny(Permission.Payment);
                return;
            }


            var grid = ((Views.InvoiceManageTabView)this.GetView()).
                _dataGrid;

            if (grid.SelectedItem == null)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.Msg_PleaseSelectItem);
                return;
            }
            WaitCursor.Show();

            // The invoice is fetched again by id instead of using the grid row, so the dialog is
            // filled from the current stored totals; a null result ends with an error naming the
            // row's invoice number.
            InvoiceEventResult result = (InvoiceEventResult)new MySchedular.Util.EventDispatcher().Dispatch(
                  new InvoiceEvent(InvoiceEvent.GetItemByInvoiceId)
                  {
                      InvoiceId = ((InvoiceItem)grid.SelectedItem).Id
                  }
                  );

            InvoiceItem invoice = result.InvoiceItem;

            if (invoice == null)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_Invoice_FindInvoice + " ["
                + ((InvoiceItem)grid.SelectedItem).InvoiceNo + "]");
                return;
            }

           
            PaymentEditViewModel vm = new PaymentEditViewModel();
            // The ExpandoObject is passed to the window manager as dialog settings, here only to
            // center the payment window.
            dynamic  config = new System.Dynamic.ExpandoObject();
            config.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            vm.PrepareData();

            // The dialog is pre-filled in creating mode: the account is the invoice's BillTo, the
            // amount defaults to the invoice balance, and the date is now.
            vm.IsCreating = true;
            string accountId = invoice.BillTo;

            vm.Total = invoice.Total;
            vm.Paid = invoice.Paid;
            vm.Payment = new PaymentDto { 
                AccountId = accountId,
                Amount = invoice.Balance };
            vm.Payment.TransactionDate = DateTime.Now;

            AppContext.Instance.windowManager.ShowDialog(vm, null, config);

            // The payment is sent only if the dialog was not cancelled and is still in creating
            // mode.
            if (!vm.IsCancelled && vm.IsCreating)
            {
                try
                {
                    // The pay event takes account, amount and note from the dialog, so any edits
                    // the user made there are what gets paid; the pay type is the selected type's
                    // Name.
                    new MySchedular.Util.EventDispatcher().Dispatch(
                    new PaymentEvent(PaymentEvent.Pay)
                    {
                        InvoiceId = invoice.Id,
                        AccountId = vm.Payment.AccountId,
                        Amount = vm.Payment.Amount,
                        PayType = vm.SelectedType.Name,
                        Note = vm.Payment.Note,
                        VenderId = CurrentUser.Vender.Id
                    }
                    );

                    // The appointment lookup for the invoice is started on a background task and
                    // not awaited, so the invoice opens without waiting for it, and its exceptions
                    // do not reach the catch below.
                    Task.Factory.StartNew(() =>{
                        ApptEventResult apptResult = (ApptEventResult)new MySchedular.Util.EventDispatcher().Dispatch(
                        new ApptEvent(ApptEvent.FindByInvoice)
                        {
                            InvoiceId = invoice.Id
                        }
                        );                        
                    });
 
                    // The invoice is opened after paying, so the user sees it with the new
                    // payment.
                    InvoiceUtil.OpenInvoice(invoice.Id);
                }
                catch (Exception e)
                {
                    PopUpUtil.Error(e.Message);
                }
            }
        }

        public void DoDelete() {
            if (!HasPermission(Permission.InvoiceEdit))
            {
                PopUpUtil.AccessDeny(Permission.InvoiceEdit);
                return;
            }


            var grid = ((Views.InvoiceManageTabView)this.GetView()).
              _dataGrid;

            if (grid.SelectedItem == null)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.Msg_PleaseSelectItem);
                return;
            }

            //Check any payment on the invoice.
            if (((InvoiceItem)grid.SelectedItem).Paid > 0)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.Msg_Not_DeleteInvoiceWithPayment);
                return;

            }

            //Double check before delete the invoice.
            InputDialogOkOrCancel input = new InputDialogOkOrCancel
                (AppResource.SchedulerResource.Msg_WillDeleteInvoice
                + "\r\n" + AppResource.SchedulerResource.Msg_InputReasonForDelete,
                "");
              
            // A true result means the user confirmed; whatever they typed as the reason is sent as
            // the delete comment.
            if (input.ShowDialog() == true)
            {
                WaitCursor.Show();

                InvoiceItem item = (InvoiceItem)grid.SelectedItem;


                IEventResult returnEvent = new MySchedular.Util.EventDispatcher().Dispatch(
                   new InvoiceEvent(InvoiceEvent.DeleteById)
                   {

                       InvoiceId = item.Id,
                       Comment = input.Answer
                   }
                   );

                // The message from the dispatch result is shown in either case.
                if (returnEvent.Success)
                {
                    /// Show message.
                    PopUpUtil.Info(returnEvent.Msg);
                }
                else
                {
                    /// Show message.
                    PopUpUtil.Error(returnEvent.Msg);
                }
            }

        }

        /// <summary>
        /// The three status options are built in a fixed order that DoClear relies on by index, and
        /// "All" is selected first.
        /// </summary>
        public void LoadData()
        {
            BindableCollection<ComboBoxListItem> shows = new BindableCollection<ComboBoxListItem>();

            shows.Add(new ComboBoxListItem
            {
                Id = "All",
                Display = AppResource.SchedulerResource.C_All
            });
            shows.Add(new ComboBoxListItem
            {
                Id = "Paid",
                Display = AppResource.SchedulerResource.C_Paid
            });
            shows.Add(new ComboBoxListItem
            {
                Id = "UnPaid/WithBalance",
                Display = AppResource.SchedulerResource.C_UnpaidWithB
            });

            Shows = shows;
            SelectedShow = shows[0];
        }
    }
}
