/*
 * Runs the payment step of an invoice wizard: it shows the totals, customer and payment history of
 * one invoice and records new payments against it. Setting InvoiceId starts two background
 * lookups, one for the invoice with its customers and one for its payments; each hands its results
 * to the UI thread, where the fields are set and change notifications are raised. LoadData turns
 * the enabled payment methods into clickable models, and a click leads through PayMethodOnClick to
 * DoPayment with that method's name. DoPayment re-reads the invoice, opens a payment dialog,
 * dispatches the payment, and then reloads the payment list and the bill-to customer.
 * InvoiceTotal, Paid, _billTo and _shipTo are shared by all these paths.
 */
using Caliburn.Micro;
using Common;
using Dto;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using MySchedular.Other;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Windows;
using System.Dynamic;

using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Common.Util;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Exported to MEF under its own type, and it serves as a wizard tab that talks to its host
    /// through the four events below.
    /// </summary>
    [Export(typeof(DoPaymentTabViewModel))]
    public class DoPaymentTabViewModel : ManagedViewModel<DoSaleTabView>, IWizardTab
    {
        public event EventHandler<EventArgs> ModelChangeEventHandler;
        /// <summary>
        /// Raised with null args after the invoice lookup succeeds and after DoPayment gets past
        /// the dialog and the Pay step.
        /// </summary>
        public event EventHandler<EventArgs> InfoChangeEventHandler;
        public event EventHandler<EventArgs> GoNextEventHandler;
        /// <summary>
        /// Raised by BackToInvoice.
        /// </summary>
        public event EventHandler<EventArgs> GoPreviousEventHandler;        
        private IList<PaymentDto> _payments;
        private ClientDto _shipTo;
        private ClientDto _billTo;
        /// <summary>
        /// This is a plain field, so the view only learns of changes through explicit
        /// NotifyOfPropertyChange calls on the values derived from it.
        /// </summary>
        public decimal InvoiceTotal = 0;
        private string _invoiceId;
        /// <summary>
        /// Loaded from the invoice lookup, and raised by the amount of each successful payment in
        /// DoPayment.
        /// </summary>
        public decimal Paid = 0;
        public string PaymentTitle
        {
            get
            {
                return SchedulerResource.C_Payment;
            }
        }

        public override string DisplayName
        {
            get
            {
                // With Paid 30 and InvoiceTotal 100, this gives the payment title followed by
                // "[30/100]", with both amounts formatted by StrUtil.ToCurrency.
                return SchedulerResource.C_Payment +  " [" + StrUtil.ToCurrency(Paid) + "/" + StrUtil.ToCurrency(InvoiceTotal) + "]";
            }
        }
        public string InvoiceId
        {
            set
            {
                _invoiceId = value;
                // The total is reset before the lookups so that CanDoPayment (0 > Paid) stays
                // false for a non-negative Paid until the invoice data arrives.
                InvoiceTotal = 0;
                NotifyOfPropertyChange(() => CanDoPayment);
                NotifyOfPropertyChange(() => CanPay);
                // This task and the payments task below run on their own, with no order between
                // them.
                Task.Factory.StartNew(() =>
                {
                    ReaderEventResult r = (ReaderEventResult)(new MySchedular.Util.EventDispatcher())
                        .Dispatch(new ReaderEvent(ReaderEvent.FindInvoiceComplex)
                        { InvoiceId = _invoiceId }, null);
                    // If the lookup fails, nothing is updated and no message is shown.
                    if (r.Success)
                    {
                        // Fields and notifications are applied on the UI dispatcher; the customer
                        // lookup inside also runs synchronously there.
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            // When the invoice has a bill-to, its id is looked up again with
                            // CustEvent.FindById and the result replaces it; with no bill-to,
                            // custResult stays null and no error appears.
                            CustEventResult custResult = (r.Invoice.BillTo == null) ? null : (CustEventResult)(new MySchedular.Util.EventDispatcher())
                                    .Dispatch(new CustEvent(CustEvent.FindById) { CustId = r.Invoice.BillTo.Id }, null);
                            if (custResult != null && !custResult.Success)
                            {
                                PopUpUtil.Error("读取顾客信息失败");
                            }
                            // The field is set directly, so BillToStr is not notified here; the
                            // CusInfo notification below carries the combined text.
                            _billTo = (custResult == null) ? null : custResult.Client;
                            _shipTo = r.Invoice.ShipTo;
                            // An invoice with no Invoice part counts as a total of 0.
                            InvoiceTotal = (r.Invoice.Invoice == null ? 0 : r.Invoice.Invoice.Total);
                            Paid = r.Invoice.Paid;
                            NotifyOfPropertyChange(() => CanDoPayment);
                            NotifyOfPropertyChange(() => CusInfo);
                            NotifyOfPropertyChange(() => CanPay);
                            NotifyOfPropertyChange(() => PaymentSumMsg);
                            if (InfoChangeEventHandler != null)
                            {
                                InfoChangeEventHandler(this, null);
                            }
                        }));
                    }
                });
                // Loads the recorded payments for the same id and assigns them on the UI thread,
                // so the Payments setter raises its notifications.
                Task.Factory.StartNew(() =>
                {
                    PaymentEventResult pr = (PaymentEventResult)(new MySchedular.Util.EventDispatcher())
                    .Dispatch(new PaymentEvent(PaymentEvent.Find)
                    { InvoiceId = _invoiceId }, null);
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        Payments = pr.Payments;
                    }));
                });
            }
            get { return _invoiceId; }
        }
        public IList<PaymentDto> Payments
        {
            get { return _payments; }
            set
            {
                _payments = value;
                NotifyOfPropertyChange(() => Payments);
                // PaymentMsg is built from this list, so it is refreshed together with it.
                NotifyOfPropertyChange(() => PaymentMsg);
            }
        }
        protected override void RefreshView() { }

        public ClientDto ShipTo
        {
            get
            {
                return _shipTo;
            }
            set
            {
                _shipTo = value;
                NotifyOfPropertyChange(() => ShipToStr);
                NotifyOfPropertyChange(() => CusInfo);
            }
        }
        public string ShipToStr
        {
            get
            {
                // Falls back to the resource text for unknown when there is no ship-to.
                string shipToStr = (ShipTo == null) ? SchedulerResource.C_UNKNOWN : ShipTo.NameAndNo;
                return SchedulerResource.C_Customer + ": " + shipToStr;
            }
        }

        public ClientDto BillTo
        {
            get
            {
                return _billTo;
            }
            set
            {
                _billTo = value;
                NotifyOfPropertyChange(() => BillToStr);
                NotifyOfPropertyChange(() => CusInfo);
            }
        }
        public string BillToStr
        {
            get
            {
                string billToStr = (BillTo == null) ? SchedulerResource.C_UNKNOWN : BillTo.NameNoAndCredits;
                // The bill-to label and its value are split by a line break.
                return SchedulerResource.Title_Invoice_BillTo + ":\r\n " + billToStr;
            }
        }

        public void BackToInvoice()
        {
            if (GoPreviousEventHandler != null)
            {
                GoPreviousEventHandler(this, null);
            }
        }
        public string CusInfo
        {
            get
            {
                return ShipToStr + "\r\n" + BillToStr;
            }
        }

        public string PaymentSumMsg
        {
            get
            {
                // Example: with a total of 100 and 30 paid, the three lines show 100, 30 and a
                // balance of 70.
                return SchedulerResource.C_Total + ": " + StrUtil.ToCurrency(InvoiceTotal) + "\r\n"
                       + SchedulerResource.C_Paid + ": " + StrUtil.ToCurrency(Paid) + "\r\n"
                       + SchedulerResource.C_Balance + ": " + StrUtil.ToCurrency(InvoiceTotal - Paid);
            }
        }

        public string PaymentMsg
        {
            get
            {
                // Gives two lines per payment (amount with type, then date), or an empty string
                // when the list is null or empty.
                string payment = "";
                if (Payments != null)
                {
                    foreach (PaymentDto pay in Payments) 
                    {
                        payment = payment + SchedulerResource.C_PaymentPaid + ": " + StrUtil.ToCurrency(pay.Amount) + 
                                "    " + SchedulerResource.C_PaymentType + ": " + findPayMethodDisplayByName(pay.TransactionType) + "\r\n" + 
                                SchedulerResource.C_PaymentAt + ": " + pay.TransactionDate.ToString() + "\r\n";
                    }
                }
                return payment;
            }
        }

        /// <summary>
        /// Order: permission check, fresh invoice read, modal dialog, Pay dispatch, then background
        /// refresh of payments and the bill-to customer.
        /// </summary>
        private void DoPayment(string payTypeCode)
        {
            if (!HasPermission(Common.Permission.SALE_PAYMNET))
            {
                PopUpUtil.AccessDeny(Common.Permission.SALE_PAYMNET);
                return;
            }            

            WaitCursor.Show();
            PaymentEditAdvViewModel model = new PaymentEditAdvViewModel();
            // Passed to the window manager so the dialog opens centered on screen.
            dynamic cfgSettings = new ExpandoObject();
            cfgSettings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            
            model.PrepareData();
            model.IsCreating = true;
            // The invoice is read again synchronously so that the dialog starts from the current
            // totals rather than the values cached by the InvoiceId setter.
            ReaderEventResult r = (ReaderEventResult)(new MySchedular.Util.EventDispatcher())
                        .Dispatch(new ReaderEvent(ReaderEvent.FindInvoiceComplex)
                        { InvoiceId = _invoiceId }, null);
            if (!r.Success)
            {
                PopUpUtil.Error(r.Msg);
                return;
            }
            // Updates the shared fields on the UI thread without raising notifications.
            Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                _billTo = r.Invoice.BillTo;
                _shipTo = r.Invoice.ShipTo;
                InvoiceTotal = (r.Invoice.Invoice == null ? 0 : r.Invoice.Invoice.Total);
                Paid = r.Invoice.Paid;
            }));
            model.Invoice = r.Invoice;
            model.Total = (r.Invoice.Invoice == null ? 0 : r.Invoice.Invoice.Total);
            model.Paid = r.Invoice.Paid;
            string acctId = (r.Invoice.BillTo != null) ? r.Invoice.BillTo.Id : null;
            // The amount defaults to the balance, for example 100 - 30 = 70; the account is the
            // bill-to id, or null when there is none.
            model.Payment = new PaymentDto { AccountId = acctId, Amount = (model.Total - model.Paid)};
            model.Payment.TransactionDate = DateTime.Now;
            model.SetSelectedType(payTypeCode);
            // The dialog is modal, so the steps below run only after it closes.
            AppContext.Instance.windowManager.ShowDialog(model, null, cfgSettings);
            WaitCursor.Show();
            
            // A cancelled dialog returns before any Pay step or refresh.
            if (model.IsCancelled) return;
            // When IsCreating is still set, Pay is dispatched with the dialog's amount, the name
            // of the selected type, the account and the current user's vendor id; otherwise the
            // Pay step is skipped but the refresh below still runs.
            if (model.IsCreating)
            {
                PaymentEventResult result = (PaymentEventResult)(new MySchedular.Util.EventDispatcher())
                    .Dispatch(new PaymentEvent(PaymentEvent.Pay)
                    { InvoiceId = _invoiceId, Amount = model.Payment.Amount, PayType = model.SelectedType.Data.Name, 
                      AccountId = model.Payment.AccountId, VenderId = CurrentUser.Vender.Id}, null);
                if (result.Success)
                {
                    PopUpUtil.Info(SchedulerResource.Msg_Payment_Success);
                    // Paid is raised locally instead of being read again: 30 + 70 = 100 makes
                    // CanDoPayment false.
                    Paid = Paid + model.Payment.Amount;
                    NotifyOfPropertyChange(() => CanDoPayment);
                    NotifyOfPropertyChange(() => CanPay);
                    NotifyOfPropertyChange(() => PaymentSumMsg);
                    NotifyOfPropertyChange(() => DisplayName);
                }
                else 
                {
                    // A failed payment returns before the list refresh and the info event.
                    PopUpUtil.Error(result.Msg);
                    return;
                } 
            }


            Task.Factory.StartNew(() =>
            {
                PaymentEventResult pResult = (PaymentEventResult)(new MySchedular.Util.EventDispatcher())
                .Dispatch(new PaymentEvent(PaymentEvent.Find)
                { InvoiceId = _invoiceId }, null);
                if (pResult.Success)
                {
                    Application.Current.Dispatcher.Invoke((Action)(() =>
                    {
                        Payments = pResult.Payments;
                    }));
                }
                else
                {
                    PopUpUtil.Error(pResult.Msg);
                    return;
                }
            });
            // Raised right after the refresh task is started, without waiting for it.
            if (InfoChangeEventHandler != null)
            {
                InfoChangeEventHandler(this, null);
            } 
            
            // The customer is reloaded only for a non-empty account id, and it is set through the
            // BillTo property so that BillToStr and CusInfo update.
            if (!String.IsNullOrEmpty(acctId))
            {
                Task.Factory.StartNew(() =>
                {
                    CustEventResult cr = (CustEventResult)(new MySchedular.Util.EventDispatcher())
                    .Dispatch(new CustEvent(CustEvent.FindById)
                    { CustId = acctId}, null);
                    if (cr.Success && cr.Client != null)
                    {
                        Application.Current.Dispatcher.Invoke((Action)(() =>
                        {
                            BillTo = cr.Client;
                        }));
                    }
                });
            }
        }

        public bool CanDoPayment
        {
            get
            {
                // True only while a balance is outstanding: 100 > 30 is true, and 100 > 100 is
                // false.
                return (((InvoiceTotal > Paid) && true) ? true : false);
            }
        }

        public void PrintInvoice()
        {
            try
            {
                WaitCursor.Show();
                // Any exception from opening the invoice is shown as an error popup with its
                // message.
                InvoiceUtil.OpenInvoice(_invoiceId);
            }
            catch (Exception e)
            {
                PopUpUtil.Error(e.Message);
            }
        }

        public IList<PaymentMethodDtoModel> _payMethods;

        public IList<PaymentMethodDtoModel> PayMethods
        {
            get { return _payMethods; }
            set { _payMethods = value; }
        }

        public bool CanPay
        {
            get
            {
                // Depends only on having a non-empty invoice id, not on the totals.
                if (string.IsNullOrEmpty(InvoiceId)) return false;
                return true;
            }
        }                     

        /// <summary>
        /// Maps a stored payment type name to its display label; the first match wins, and the name
        /// comes back unchanged when the methods are not loaded or nothing matches.
        /// </summary>
        private string findPayMethodDisplayByName(string name)
        {
            if (_payMethods == null)
            {
                return name;
            }
            foreach (PaymentMethodDtoModel payMethod in _payMethods)
            {
                if (payMethod.Name.Equals(name))
                {
                    return payMethod.Display;
                }
            }
            return name;
        }

        /// <summary>
        /// Runs synchronously; it keeps only the enabled methods and hooks each one to
        /// PayMethodOnClick, and a failed load leaves PayMethods as it was.
        /// </summary>
        public void LoadData()
        {
            PaymentEventResult result = (PaymentEventResult)(new MySchedular.Util.EventDispatcher())
                .Dispatch(new PaymentEvent(PaymentEvent.LoadPaymentMethods), null);
            if (result.Success)
            {
                IList<PaymentMethodDtoModel> payMethods = new List<PaymentMethodDtoModel>();
                {
                    foreach (PaymentMethodDto pm in result.PaymentMethods)
                    {
                        if (pm.IsEnabled)
                        {
                            PaymentMethodDtoModel em = new PaymentMethodDtoModel();
                            em.Data = pm;
                            em.ClickEventHandler += PayMethodOnClick;
                            payMethods.Add(em);
                        }
                    }
                }
                PayMethods = payMethods;
            }
        }

        public void PayMethodOnClick(object sender, EventArgs args)
        {
            // Senders of any other type are ignored; the method's Name becomes the pay type code
            // for DoPayment.
            if (sender is PaymentMethodDtoModel)
            {
                DoPayment((sender as PaymentMethodDtoModel).Data.Name);
            }
        }
    }
}
