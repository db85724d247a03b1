/*
 * Drives a billing tab where the user filters appointment billing items by date range and billed
 * state, ticks rows, and then opens or creates an invoice or records a payment for them. LoadData
 * fills the filter list and must run before DoSearch or DoClear, which read SelectedShow and
 * Shows. DoSearch dispatches a BillingEvent, sets each returned item's status through
 * RefreshStatus and binds the items to Items. DoInvoice and DoPayment both start with
 * verifySelectedItems, which reloads each ticked row and fills caller-supplied tables with its
 * status, client and invoice. Both then use those tables to decide whether to open an existing
 * invoice or create one.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Common;
using Common.Util;
using Dto;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Dynamic;
using System.Windows;
using System.Linq;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Exported to the MEF container under its own concrete type, so it is resolved by that type
    /// rather than by an interface.
    /// </summary>
    [Export(typeof(BillingManageTabViewModel))]
    public class BillingManageTabViewModel : ManagedViewModel<BillingManageTabView>
    {

        private BindableCollection<BillingItem> _item;
        private BindableCollection<ComboBoxListItem> _shows;
        private ComboBoxListItem _selectedShow;
        /// <summary>
        /// Both ends of the search range start at the moment the view model is built, and DoClear
        /// resets them to the current time again.
        /// </summary>
        private DateTime? _startDate=DateTime.Now;
        private DateTime? _endDate=DateTime.Now;

        #region Constructor

        public BillingManageTabViewModel()
        {
        }
        #endregion

        #region Getter/Setter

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

        public BindableCollection<BillingItem> Items
        {
            get { return _item; }
            set
            {
                _item = value;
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

        #endregion

        #region User Action
        protected override void RefreshView()
        {
        }

        /// <summary>
        /// Picks one of three billing queries by the Id of SelectedShow ("All", "Billed" or
        /// "UnBilled", the ids LoadData creates) and passes the date range and the current user's
        /// vender id. SelectedShow must already be set, which LoadData does.
        /// </summary>
        public void DoSearch()
        {
            BillingEventResult rs = null;
            WaitCursor.Show();
            if (SelectedShow.Id.Equals("All"))
            {
                rs = new EventDispatcher().Dispatch(new BillingEvent(BillingEvent.GetAllBilllingItem)
                {
                    StartDate = this.StartDate,
                    EndDate = this.EndDate,
                    VenderId = CurrentUser.Vender.Id
                }) as BillingEventResult;
            }
            if (SelectedShow.Id.Equals("Billed"))
            {
                rs = new EventDispatcher().Dispatch(new BillingEvent(BillingEvent.GetBilledItem)
                {
                    StartDate = this.StartDate,
                    EndDate = this.EndDate,
                    VenderId = CurrentUser.Vender.Id
                }) as BillingEventResult;

            }
            if (SelectedShow.Id.Equals("UnBilled"))
            {
                rs = new EventDispatcher().Dispatch(new BillingEvent(BillingEvent.GetUnBilledItem)
                {
                    StartDate = this.StartDate,
                    EndDate = this.EndDate,
                    VenderId = CurrentUser.Vender.Id
                }) as BillingEventResult;
            }
            // Status colour and display text are set on the DTOs before they are bound, so the
            // grid shows the derived status from the first render.
            RefreshStatus(rs.Items);
            // A new collection is built and assigned through the Items setter, so the view is
            // notified once of the whole replacement rather than of each addition.
            BindableCollection<BillingItem> invoices = new BindableCollection<BillingItem>();
            foreach(var one in rs.Items)
            {
                invoices.Add(one);
            }
            Items = invoices;            
            
        }

        /// <summary>
        /// Shows[2] is the "UnBilled" entry added third by LoadData, so the filter returns to the
        /// same default that LoadData selects. Shows must have been loaded first.
        /// </summary>
        public void DoClear()
        {
            Items = null;
            this.StartDate = DateTime.Now;
            this.EndDate = DateTime.Now;
            this.SelectedShow = Shows[2];
        }

        /// <summary>
        /// Recomputed on every read from the IsChecked flags of Items, so each access reflects the
        /// current ticks and returns an empty list when nothing is loaded.
        /// </summary>
        public IList<BillingItem> SelectedItems
        {
            get
            {
                IList<BillingItem> invoices = new List<BillingItem>();
                if (Items != null)
                {
                    foreach (BillingItem t in Items)
                    {
                        if (t.IsChecked)
                        {
                            invoices.Add(t);
                        }
                    }
                }
                return invoices;
            }
        }


        /// <summary>
        /// The three tables and the list are filled for the caller. Each Hashtable stores a value
        /// under itself as key, acting as a set of distinct statuses, clients and invoice ids, and
        /// ids collects the id of every reloaded item. On false an error popup has been shown and
        /// the tables may be partly filled. On true there is exactly one status, exactly one client
        /// and at most one invoice id.
        /// </summary>
        public bool verifySelectedItems(Hashtable statusMap, Hashtable clientMap, Hashtable invoiceMap, List<string> ids)
        {
            var items = SelectedItems;
            if (items.Count == 0)
            {
                PopUpUtil.Error(SchedulerResource.Msg_Billing_PlsSeleItems);
                return false;
            }

            foreach (var one in items)
            {
                // Each ticked row is reloaded using its Id as the appointment id, so the checks
                // run on the stored status, client and invoice rather than on what the grid shows.
                var ci = (
                    new EventDispatcher().Dispatch(new BillingEvent(BillingEvent.GetBillingItemByApptId)
                        {
                            ApptId = one.Id
                        }) as BillingEventResult).Item;
                ids.Add(ci.Id);
                statusMap[ci.Status] = ci.Status;
                clientMap[ci.ClientId] = ci.ClientId;

                if (!string.IsNullOrEmpty(ci.InvoiceId))
                {
                    invoiceMap[ci.InvoiceId] = ci.InvoiceId;
                }
            }
            // Example: ticked rows with statuses CLOSED, CLOSED and BOOKED leave two keys, so the
            // popup lists both and the selection is rejected.
            if (statusMap.Count > 1)
            {
                PopUpUtil.Error(SchedulerResource.Msg_Billing_SeleItemHaveMultipleStatus + " [" +
                                String.Join(",", new ArrayList(statusMap.Values).ToArray()) + "].");
                return false;
            }
            else if (statusMap.Count == 1)
            {
                // A single shared status is still rejected when it is Scheduled, NoShow or
                // Unknown, compared by the enum member names as text.
                if (new ArrayList(statusMap.Values)[0].Equals(ApptStatus.Scheduled.ToString()) ||
                    new ArrayList(statusMap.Values)[0].Equals(ApptStatus.NoShow.ToString()) ||
                    new ArrayList(statusMap.Values)[0].Equals(ApptStatus.Unknown.ToString()))
                {
                    PopUpUtil.Error(SchedulerResource.Msg_Billing_SeleHaveInvalidStatus + " [" +
                                    String.Join(",", new ArrayList(statusMap.Values).ToArray()) + "].");
                    return false;
                }
            }

            if (clientMap.Count > 1)
            {
                PopUpUtil.Error(SchedulerResource.Msg_Billing_SeleItemBelongToMultipleClient);
                return false;
            }
            if (invoiceMap.Count > 1)
            {
                PopUpUtil.Error(SchedulerResource.Msg_Billing_SeleItemHaveMultipleInvoices);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Opens the invoice the selected rows already share. Otherwise it creates a new invoice
        /// billed and shipped to their single client and opens that.
        /// </summary>
        public void DoInvoice()
        {
            WaitCursor.Show();
            Hashtable statusMap = new Hashtable();
            Hashtable clientMap = new Hashtable();
            Hashtable invoiceMap = new Hashtable();
            List<string> ids = new List<string>();
            List<string> saleRecordIds = new List<string>();
            if (!verifySelectedItems(statusMap, clientMap, invoiceMap, ids))
            {
                return;
            }

            // After a successful check statusMap holds exactly one key, so the first key is the
            // status of every selected row.
            string status = new ArrayList(statusMap.Keys)[0].ToString();

            //Check whether there is invoice in system
            if (invoiceMap.Keys.Count > 0)
            {
                // An existing invoice is opened instead of creating another, which needs
                // OpenInvoice permission. The method returns afterwards whether or not opening
                // threw.
                if (!base.HasPermission(Permission.OpenInvoice))
                {
                    PopUpUtil.AccessDeny(Permission.OpenInvoice);
                    return;
                }
                try
                {
                    if (!base.HasPermission(Permission.OpenInvoice))
                    {
                        PopUpUtil.AccessDeny(Permission.OpenInvoice);
                        return;
                    }
                    InvoiceUtil.OpenInvoice(new ArrayList(invoiceMap.Keys)[0].ToString());
                }
                catch (Exception ex)
                {
                    PopUpUtil.Error(ex.Message);
                }
                return;
            }

            // Creating is gated separately by CreateInvoice, so a user may open existing invoices
            // without being allowed to create new ones.
            if (!base.HasPermission(Permission.CreateInvoice))
            {
                PopUpUtil.AccessDeny(Permission.CreateInvoice);
                return;
            }

            // Sale records are collected only for closed items. For any other status an empty
            // id list is sent to invoice creation.
            if (status.Equals(ApptStatus.CLOSED.ToString()))
            {
                // The ids gathered by verifySelectedItems are sent as order ids, and the id of
                // each sale record found is collected for the new invoice.
                var rs1 = new EventDispatcher().Dispatch(new SaleEvent(SaleEvent.GetSaleItemsByOrderIds)
                {
                    OrderIds = ids

                }
                ) as SaleEventResult;

                foreach (var one in rs1.SaleRecords)
                {
                    saleRecordIds.Add(one.Id);
                }
            }

            try
            {
                WaitCursor.Show();
                // The client id is used as both ShipTo and BillTo, and the vender comes from the
                // first ticked row, read again through SelectedItems.
                InvoiceEventResult result = new EventDispatcher().Dispatch(new InvoiceEvent(InvoiceEvent.CreateInvoceFromSaleRecords)
                {
                    SaleRecordIds = saleRecordIds,
                    ShipTo = new ArrayList(clientMap.Keys)[0].ToString(),
                    BillTo = new ArrayList(clientMap.Keys)[0].ToString(),
                    VenderId = SelectedItems[0].VenderId
                }) as InvoiceEventResult;
                if (!base.HasPermission(Permission.OpenInvoice))
                {
                    PopUpUtil.AccessDeny(Permission.OpenInvoice);
                    return;
                }
                System.Threading.Tasks.Task.Factory.StartNew(() =>
                {
                    ApptEventResult opResult = new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.FindByInvoice)
                    {
                        InvoiceId = result.Invoice.Invoice.Id,
                    }) as ApptEventResult;
                });
                // An exception thrown while creating or opening the invoice is caught below and
                // shown as an error popup.
                InvoiceUtil.OpenInvoice(result.Invoice.Invoice.Id);
            }
            catch(Exception ex)
            {
                PopUpUtil.Error(ex.Message);
            }
            
        }

        /// <summary>
        /// Builds a payment dialog prefilled with the amount still owed by the ticked rows. Once
        /// the user confirms, it creates an invoice if none exists yet, records the payment against
        /// it and opens it.
        /// </summary>
        public void DoPayment()
        {
            if (!base.HasPermission(Permission.PayFromAppt))
            {
                PopUpUtil.AccessDeny(Permission.PayFromAppt);
                return;
            }

            WaitCursor.Show();
            Hashtable statusMap = new Hashtable();
            Hashtable clientMap = new Hashtable();
            Hashtable invoiceMap = new Hashtable();
            List<string> ids = new List<string>();
            if (!verifySelectedItems(statusMap, clientMap, invoiceMap, ids))
            {
                return;
            }


            PaymentEditViewModel model = new PaymentEditViewModel();
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            model.PrepareData();
            // IsCreating is set before the dialog opens; afterwards it and IsCancelled decide
            // whether the payment is sent.
            model.IsCreating = true;

            decimal total = 0;
            decimal paid = 0;

            string status = new ArrayList(statusMap.Keys)[0].ToString();
            // Without an invoice, the total is the sum of the ticked rows' Fee and nothing is paid
            // yet. For example, fees of 50 and 30 give a total of 80 and a prefilled amount of 80.
            if (invoiceMap.Keys.Count == 0
                && (status.Equals(ApptStatus.BOOKED.ToString())
                    || status.Equals(ApptStatus.CLOSED.ToString())
                    )
                )
            {
                foreach (var one in SelectedItems)
                {
                    total += one.Fee;
                }
            }
            else if (invoiceMap.Keys.Count == 1)
            {
                string tmpInvoiceId = new ArrayList(invoiceMap.Keys)[0].ToString();
                // With one invoice, the totals come from that invoice: a total of 100 with 40 paid
                // prefills an amount of 60.
                var rs = (InvoiceEventResult)new EventDispatcher().Dispatch(new InvoiceEvent(AppEvent.Event.InvoiceEvent.Find)
                {
                    InvoiceId = tmpInvoiceId
                });
                total = rs.Invoice.Invoice.Total;
                paid = rs.Invoice.Paid;
            }
            else if (invoiceMap.Keys.Count > 1)
            {
                PopUpUtil.Error(SchedulerResource.Msg_Billing_FoundMulitpleInvoice);
                return;
            }
            else
            {
                // Reached when no invoice exists and the shared status is neither BOOKED nor
                // CLOSED, since only those statuses are totalled from fees.
                PopUpUtil.Error(SchedulerResource.Msg_Billing_SeleHaveInvalidStatus + " [" +
                                String.Join(",", new ArrayList(statusMap.Values).ToArray()) + "].");
                return;
            }

            // verifySelectedItems left exactly one client, which becomes the paying account.
            string accountId = new ArrayList(clientMap.Keys)[0].ToString();

            model.Total = total;
            model.Paid = paid;
            model.Payment = new PaymentDto() { AccountId = accountId, Amount = (total - paid) };

            model.Payment.TransactionDate = DateTime.Now;
            // ShowDialog blocks until the payment window closes, so the checks below see the
            // values the user confirmed in the model.
            AppContext.Instance.windowManager.ShowDialog(model, null, settings);

            string invoiceId = null;
            if (invoiceMap.Count > 0) invoiceId = new ArrayList(invoiceMap.Keys)[0].ToString();

            // Without an invoice, paying requires creating one, so CreateInvoice permission is
            // checked before anything is dispatched.
            if (string.IsNullOrEmpty(invoiceId)
                && !base.HasPermission(Permission.CreateInvoice))
            {
                PopUpUtil.AccessDeny(Permission.CreateInvoice);
                return;
            }


            if (!model.IsCancelled && model.IsCreating)
            {
                if (invoiceId == null)
                {
                    if (status.Equals(ApptStatus.BOOKED.ToString())
                        || status.Equals(ApptStatus.CLOSED.ToString())
                    )
                    {
                        if (!base.HasPermission(Permission.CreateInvoice))
                        {
                            PopUpUtil.AccessDeny(Permission.CreateInvoice);
                            return;
                        }
                        // The invoice is built from the reloaded order ids rather than from sale
                        // records. A failed result stops the payment and shows its message.
                        var rs = new EventDispatcher().Dispatch(new InvoiceEvent(InvoiceEvent.CreateInvoceFromOrderIds)
                        {
                            OrderIds = ids,
                            BillTo = new ArrayList(clientMap.Keys)[0].ToString(),
                            ShipTo = new ArrayList(clientMap.Keys)[0].ToString(),
                            VenderId = SelectedItems[0].VenderId
                        }) as InvoiceEventResult;
                        if (!rs.Success)
                        {
                            PopUpUtil.Error(rs.Msg);
                            return;
                        }
                        invoiceId = rs.Invoice.Invoice.Id;
                    }
                }

                try
                {
                    // The payment is dispatched with the amount and note edited in the dialog and
                    // the name of the chosen payment type.
                    var rsPay = new EventDispatcher().Dispatch(new PaymentEvent(PaymentEvent.Pay)
                    {
                        InvoiceId = invoiceId,
                        AccountId = model.Payment.AccountId,
                        Amount = model.Payment.Amount,
                        PayType = model.SelectedType.Data.Name,
                        Note = model.Payment.Note
                        ,VenderId = CurrentUser.Vender.Id

                    });

                    // This check follows the payment dispatch, so without OpenInvoice permission
                    // the payment is already sent and only opening the invoice is refused.
                    if (!base.HasPermission(Permission.OpenInvoice))
                    {
                        PopUpUtil.AccessDeny(SchedulerResource.ErrMsg_Invoice_FailToOpen, Permission.OpenInvoice);
                        return;
                    }

                    // A failed payment shows its message, and the invoice is not opened.
                    if (!rsPay.Success)
                    {
                        PopUpUtil.Error(rsPay.Msg);
                        return;
                    }

                    InvoiceUtil.OpenInvoice(invoiceId);

                    System.Threading.Tasks.Task.Factory.StartNew(() =>
                    {
                        ApptEventResult opResult = new EventDispatcher().Dispatch(new ApptEvent(ApptEvent.FindByInvoice)
                        {
                            InvoiceId = invoiceId,
                        }) as ApptEventResult;
                    });

                }
                catch (Exception e)
                {
                    PopUpUtil.Error(e.Message);
                }



            }
        }


        /// <summary>
        /// Derives each row's colour and display status. Rows without an invoice keep their own
        /// status, and invoiced rows are labelled by payment progress. Example: a total of 100 with
        /// 100 paid gives Closed, 0 paid gives Pending, and 40 paid gives Partial. A total of 0
        /// with 0 paid matches the first test and gives Closed. A null list is ignored.
        /// </summary>
        private void RefreshStatus(IList<BillingItem> list)
        {
            if (list == null)
                return;
            foreach (var oneDto in list)
            {
                if (String.IsNullOrEmpty(oneDto.InvoiceId))
                {
                    // The status text is parsed into ApptStatus to pick its colour, and the raw
                    // text is shown unchanged.
                    oneDto.StatusColor = ObjUtil.StatusToColor(EnumUtil.StrToEnum<ApptStatus>(oneDto.Status)).ToColor().ToString();
                    oneDto.StatusForDisplay = oneDto.Status;
                }
                else
                {
                    if (oneDto.InvoiceTotal == oneDto.InvoicePaid)
                    {
                        oneDto.StatusColor = ObjUtil.StatusToColor(ApptStatus.Closed).ToColor().ToString();
                        oneDto.StatusForDisplay = ApptStatus.Closed.ToString();
                    }
                    else if(oneDto.InvoicePaid == 0)
                    {
                        oneDto.StatusColor = ObjUtil.StatusToColor(ApptStatus.Pending).ToColor().ToString();
                        oneDto.StatusForDisplay = ApptStatus.Pending.ToString();
                    }
                    else if(oneDto.InvoiceTotal != oneDto.InvoicePaid)
                    {
                        oneDto.StatusColor = ObjUtil.StatusToColor(ApptStatus.Partial).ToColor().ToString();
                        oneDto.StatusForDisplay = ApptStatus.Partial.ToString();
                    }
                }
            }
        }


        /// <summary>
        /// Builds the three filter options in fixed order and preselects "UnBilled" at index 2,
        /// which DoClear relies on. The Ids are the strings DoSearch compares against.
        /// </summary>
        public void LoadData()
        {
            BindableCollection<ComboBoxListItem> shows = new BindableCollection<ComboBoxListItem>();
            shows.Add(new ComboBoxListItem { Id = "All", Display = SchedulerResource.C_All });
            shows.Add(new ComboBoxListItem { Id = "Billed", Display = SchedulerResource.C_Billed });
            shows.Add(new ComboBoxListItem { Id = "UnBilled", Display = SchedulerResource.C_UnBilled });
            Shows = shows;
            this.SelectedShow = shows[2];
        }
        #endregion
    }
}
