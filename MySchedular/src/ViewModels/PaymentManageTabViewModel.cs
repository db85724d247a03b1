/*
 * Backs the payment management tab. Date and customer filters feed a search event, and the
 * returned payment rows become Items, which drive both the grid and the per-type totals in
 * PayTypeSums. DoOpen loads the selected payment and its invoice figures into a modal edit dialog,
 * then sends an update event unless the dialog was cancelled. The two PDF actions hand the current
 * rows and totals to report objects. Assigning Items is the one path that refreshes the totals, so
 * every change to the rows goes through its setter.
 */
using Caliburn.Micro;
using Common;
using Dto;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Dynamic;
using System.Threading;
using System.Windows;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Xceed.Wpf.DataGrid;


namespace MySchedular.ViewModels
{
    [Export(typeof(PaymentManageTabViewModel))]
    public class PaymentManageTabViewModel : ManagedViewModel<PaymentManageTabView>
    {
        protected override void RefreshView()
        {
        }

        /// <summary>
        /// Both date filters start at the moment the view model is constructed, and DoClear resets
        /// them to the current time again.
        /// </summary>
        private DateTime? _startDate = DateTime.Now;
        public DateTime? StartDate
        {
            get { return _startDate; }
            set
            {
                _startDate = value;
                NotifyOfPropertyChange(() => StartDate);
            }
        }

        private DateTime? _endDate = DateTime.Now;
        public DateTime? EndDate
        {
            get { return _endDate; }
            set
            {
                _endDate = value;
                NotifyOfPropertyChange(() => EndDate);
            }
        }

        private string _customerName;

        public string CustomerName
        {
            get { return _customerName; }
            set
            {
                _customerName = value;
                NotifyOfPropertyChange(() => CustomerName);
            }
        }

        private string _customerId;

        public string CustomerId
        {
            get { return _customerId; }
            set
            {
                _customerId = value;
                NotifyOfPropertyChange(() => CustomerId);
            }
        }

        /// <summary>
        /// Recomputed from _items on every read rather than cached, so it is only as current as the
        /// last Items assignment that raised its change notice.
        /// </summary>
        public IList<PayType> PayTypeSums
        {
            get
            {
                return getPaySum(_items);
            }
        }

        /// <summary>
        /// Groups payments by TransactionType, sums Amount within each group, and appends one final
        /// entry under the C_Total code holding the grand total. For example, rows A 10, B 5 and A
        /// 2.5 give A 12.5, B 5 and total 17.5. Null or empty input gives a list holding only the
        /// total, 0. The order of the per-type entries follows Dictionary enumeration.
        /// </summary>
        private IList<PayType> getPaySum(IList<PaymentItem> pays)
        {
            IList<PayType> ret = new List<PayType>();
            IDictionary<string, Decimal> d = new Dictionary<String, Decimal>();
            var total = 0.0m;
            if (pays != null)
            {
                foreach (var item in pays)
                {
                    // A Dictionary key cannot be null, so a payment whose TransactionType is null
                    // makes this lookup throw.
                    if (d.ContainsKey(item.TransactionType))
                    {
                        d[item.TransactionType] = d[item.TransactionType] + item.Amount;
                    }
                    else
                        d[item.TransactionType] = item.Amount;
                    total = total + item.Amount;
                }
            }
            foreach (var key in d.Keys)
            {
                ret.Add(new PayType { Code = key, Sum = d[key] });
            }
            ret.Add(new PayType { Code = SchedulerResource.C_Total, Sum = total });
            return ret;
        }

        private IList<PaymentItem> _items;

        public IList<PaymentItem> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
                // PayTypeSums has no setter of its own, so this extra notification is what makes
                // bound totals recompute whenever the row list changes.
                NotifyOfPropertyChange(() => PayTypeSums);
            }
        }

        public void DoSearch()
        {
            WaitCursor.Show();
            EventDispatcher d = new EventDispatcher();
            // The vendor id comes from the logged-in user rather than from the filters, which
            // limits results to that vendor's payments.
            PaymentEventResult result = (PaymentEventResult)d.Dispatch(new PaymentEvent(PaymentEvent.Search)
                                                                       {
                                                                           StartDate = StartDate,
                                                                           EndDate = EndDate,
                                                                           CustomerName = CustomerName,
                                                                           CustomerId = CustomerId,
                                                                           VenderId =
                                                                               CurrentUser.Vender.Id
                                                                       });
            // Assigning through the property, not the field, refreshes both the grid and the
            // per-type totals.
            Items = result.PaymentItems;
        }

        public void DoClear()
        {
            Items = null;

            StartDate = DateTime.Now;
            EndDate = DateTime.Now;
            CustomerName = null;
            CustomerId = null;
        }

        public void DoOpen()
        {
            // The permission check comes before anything else, so a user without view rights never
            // reaches the grid or any dispatch.
            if (!HasPermission(Permission.Payment_View))
            {
                PopUpUtil.AccessDeny(Permission.Payment_View);
                return;
            }

            // The selection is read straight from the view's grid control, so GetView must return
            // a PaymentManageTabView.
            DataGridControl g = ((PaymentManageTabView)GetView(null))._dataGrid;
            if (g.SelectedItem == null)
            {
                PopUpUtil.Error(SchedulerResource.Msg_PleaseSelectItem);
                return;
            }
            WaitCursor.Show();

            PaymentEditViewModel pem = new PaymentEditViewModel();

            dynamic d = new ExpandoObject();
            d.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            // PrepareData runs before any payment data is assigned to the dialog model.
            pem.PrepareData();

            pem.IsCreating = false;
            EventDispatcher ev = new EventDispatcher();

            // Find Payment
            PaymentDto pay = ((PaymentEventResult) ev.Dispatch(new PaymentEvent(PaymentEvent.FindById)
                                                               {
                                                                   PaymentId = ((PaymentItem) g.SelectedItem).Id
                                                               })).Payment;
            InvoiceDto i = ((InvoiceEventResult) ev.Dispatch(new InvoiceEvent(InvoiceEvent.Find)
                                                             {InvoiceId = pay.InvoiceId})).Invoice.Invoice;
            // With an invoice, Total is the invoice total. A payment with no invoice is treated as
            // its own total.
            pem.Total = (i == null) ? pay.Amount : i.Total;

            if (i != null)
            {
                // Paid is the sum of all payments recorded against the invoice. For example, an
                // invoice of 100 with payments of 40 and 20 gives Total 100 and Paid 60. With no
                // invoice, Paid equals the payment amount.
                PaymentEventResult p = (PaymentEventResult) ev.Dispatch(
                    new PaymentEvent(PaymentEvent.GetInvoicePaymentSum)
                    {
                        InvoiceId = pay.InvoiceId
                    });
                pem.Paid = p.PaymentSum;
            }
            else
                pem.Paid = pay.Amount;
            pem.Payment = pay;
            pem.Payment.TransactionDate = pay.TransactionDate;
            // The dialog is modal, so the checks below read the edited pem only after the user
            // closes it. The expando object supplies window settings, here centering on screen.
            AppContext.Instance.windowManager.ShowDialog(pem, null, d);

            // An update is sent only when the user did not cancel and the dialog did not switch
            // into create mode.
            if (!pem.IsCancelled && !pem.IsCreating)
            {
                try
                {
                    EventDispatcher ev1 = new EventDispatcher();
                    // The operator recorded with the update is the identity name of the current
                    // thread principal.
                    PaymentEvent ev2 = new PaymentEvent(PaymentEvent.UpdatePayment) 
                                                              {Payment = pem.Payment,
                                                              Op = Thread.CurrentPrincipal.Identity.Name
                    };
                    ev1.Dispatch(ev2);
                }
                catch (Exception err)
                {
                    // A failed update is reported in a popup instead of propagating, and the grid
                    // is not re-searched afterwards.
                    PopUpUtil.Error(err.Message);
                }
            }
        }

        public void LoadData()
        {

        }

        /// <summary>
        /// Reads PayTypeSums once here, so the report's totals match the Items passed on the next
        /// line.
        /// </summary>
        public void PdfFull()
        {
            PaymentsFullPdf o = new PaymentsFullPdf();
            o.paySums = PayTypeSums;
            o.payments = Items;
            o.StartDate = StartDate;
            o.EndDate = EndDate;
            o.CompanyName = CurrentUser.Vender.Name;
            o.ReportName = SchedulerResource.Msg_Payment_Detail_Report;
            try
            {
                o.Open();
            }
            catch (Exception e)
            {
                PopUpUtil.Error(e.Message);
            }
        }

        /// <summary>
        /// Receives the same rows, totals and dates as PdfFull. Only the report class and its title
        /// differ.
        /// </summary>
        public void PdfSummary()
        {
            PaymentsSumPdf o = new PaymentsSumPdf();
            o.paySums = PayTypeSums;
            o.payments = Items;
            o.StartDate = StartDate;
            o.EndDate = EndDate;
            o.CompanyName = CurrentUser.Vender.Name;
            o.ReportName = SchedulerResource.Msg_Payment_Sum_Report;
            try
            {
                o.Open();
            }
            catch (Exception e)
            {
                PopUpUtil.Error(e.Message);
            }
        }
    }
}
