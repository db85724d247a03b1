/*
 * Builds a refund from an existing invoice. Setting Invoice loads its lines into Items and empties
 * the refund list. SelectItem and UnSelectItem move entries into and out of RefundItems. DoRefund
 * turns those entries into a new InvoiceDto that points back to the original invoice, opens it in
 * a new sale tab and closes this dialog. Invoice must be set before DoRefund runs, because it
 * reads Invoice.Invoice directly. Escape and Return in PreviewKeyUp map to DoClose and DoRefund.
 */
using AppResource;
using Caliburn.Micro;
using MySchedular.Com;
using MySchedular.Other;
using Common.Util;
using MySchedular.Util;
using MySchedular.Views;
using RemoteDto;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels
{
    [Export(typeof(InvoiceRefundViewModel))]
    public class InvoiceRefundViewModel : ManagedViewModel<InvoiceRefundView>
    {
        /// <summary>
        /// The name is kept in a field, so a caller can replace the resource default through the
        /// setter.
        /// </summary>
        private string _displayName = SchedulerResource.C_Refund;
        public override string DisplayName { get { return _displayName; } set { _displayName = value; } }

        private InvoiceItemDispModel _selectedItem;
        private BindableCollection<InvoiceItemDispModel> _items;
        private BindableCollection<InvoiceItemDispModel> _refundItems;
        private InvoiceItemDispModel _selectedRefundItem;
        private string _searchStr;
        private ComplexInvoice _invoice;

        public BindableCollection<InvoiceItemDispModel> Items 
        { 
            get => _items;
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            } 
        }

        public InvoiceItemDispModel SelectedItem 
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(()=>(SelectedItem));
            } 
        }

        public BindableCollection<InvoiceItemDispModel> RefundItems
        {
            get => _refundItems;
            set
            {
                _refundItems = value;
                NotifyOfPropertyChange(() => RefundItems);
            }
        }

        public InvoiceItemDispModel SelectedRefundItem
        {
            get => _selectedRefundItem;
            set
            {
                _selectedRefundItem = value;
                NotifyOfPropertyChange(() => SelectedRefundItem);
            }
        }

        public string SearchStr
        {
            get => _searchStr;
            set
            {
                _searchStr = value;
                NotifyOfPropertyChange(() => SearchStr);
            }
        }

        public ComplexInvoice Invoice
        {
            get => _invoice;
            set
            {
                _invoice = value;
                NotifyOfPropertyChange(() => Invoice);
                NotifyOfPropertyChange(() => InvoiceInfo);
                // The line list is rebuilt from scratch. If the new value or its inner Invoice is
                // null, Items is not reassigned and keeps its earlier contents, while RefundItems
                // and both selections are still reset below.
                BindableCollection<InvoiceItemDispModel> items = new BindableCollection<InvoiceItemDispModel>();
                if (Invoice != null && Invoice.Invoice != null)
                {
                    foreach (InvoiceLineDto line in Invoice?.Invoice?.Lines)
                    {
                         items.Add(new InvoiceItemDispModel() { Data = line });
                    }
                    Items = items;
                }
                // Every invoice change starts with an empty refund list and no selections, so
                // entries picked for an earlier invoice never carry into a later refund.
                RefundItems = new BindableCollection<InvoiceItemDispModel>();
                SelectedItem = null;
                SelectedRefundItem = null;
            }
        }

        /// <summary>
        /// Four text rows joined by CRLF: the invoice number after a '#', the customer from ShipTo
        /// (blank when ShipTo is null), the total and paid amounts on one row separated by four
        /// spaces, and the creation time converted from UTC by the current account. The Invoice
        /// setter raises this property's change, so the text follows the invoice.
        /// </summary>
        public string InvoiceInfo
        {
            get
            {
                if (Invoice == null)
                {
                    return "";
                }
                else
                {
                    return SchedulerResource.C_InvoiceNo + ": #" + Invoice.Invoice.InvoiceNo + "\r\n" +
                        SchedulerResource.C_Customer + ": " + Invoice.ShipTo?.NameAndNo + "\r\n" +
                        SchedulerResource.C_Sum + ": " + Invoice.Invoice.Total.ToCurrency() + "    " + SchedulerResource.C_Paid + ": " + Invoice.Paid.ToCurrency() + "\r\n" + 
                        AppContext.Instance.Account.FromUtcToStr(Invoice.Invoice.CreatedAt);
                }
            }
        }

        /// <summary>
        /// Each call wraps the same line Data in a new display model and does not check for
        /// duplicates. Selecting one line twice gives two separate entries, and DoRefund turns each
        /// of them into its own refund line.
        /// </summary>
        public void SelectItem()
        {
            WaitCursor.Show();
            if (SelectedItem == null) return;
            RefundItems.Add(new InvoiceItemDispModel() { Data = SelectedItem.Data });
        }

        /// <summary>
        /// Only the one selected entry is removed; other copies of the same invoice line stay in
        /// RefundItems.
        /// </summary>
        public void UnSelectItem()
        {
            WaitCursor.Show();
            if (SelectedRefundItem == null) return;
            RefundItems.Remove(SelectedRefundItem);
        }

        public void DoRefund()
        {
            WaitCursor.Show();
            if (!CheckAccount()) return;
            // A null or empty refund list shows an error and stops before any invoice is built.
            if (RefundItems == null || RefundItems.Count == 0) {
                PopUpUtil.Error(SchedulerResource.Msg_PleaseSelectItem);
                return;
            }
            // The refund invoice copies BillTo and ShipTo from the original inner invoice and
            // records the original number and Id, which links it back to the source.
            InvoiceDto refundInvoice = new InvoiceDto();
            refundInvoice.BillTo = Invoice.Invoice.BillTo;
            refundInvoice.ShipTo = Invoice.Invoice.ShipTo;
            // Total and SubTotal are computed from the lines added below.
            refundInvoice.OriInvoiceNo = Invoice.Invoice.InvoiceNo;
            refundInvoice.OriInvoice = Invoice.Invoice.Id;
            foreach (var item in RefundItems)
            {
                // Each entry's line is wrapped in an InvoiceLineModel and converted with
                // ToRefundInvoiceLine. The result is then tagged with the original invoice number
                // before addLine appends it.
                InvoiceLineDto dto = new InvoiceLineModel() { InvoiceLine = item.Data }.ToRefundInvoiceLine();
                dto.ReturnFromInvoiceNo = Invoice.Invoice.InvoiceNo;
                refundInvoice.addLine(dto);
            }
            ComplexInvoice complexInvoice = new ComplexInvoice();
            // The wrapper takes its BillTo and ShipTo from the outer ComplexInvoice, not from the
            // inner InvoiceDto copied above.
            complexInvoice.BillTo = Invoice.BillTo;
            complexInvoice.ShipTo = Invoice.ShipTo;
            complexInvoice.Invoice = refundInvoice;
            // The tab is opened before TryClose, so the refund is handed off before this dialog
            // goes away.
            openInvoiceTab(complexInvoice);
            this.TryClose();
        }

        public void DoClose()
        {
            WaitCursor.Show();
            this.TryClose();
        }

        public void PreviewKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Escape))
            {
                DoClose();
            } 
            // The two key checks are independent, but Escape and Return are different keys, so one
            // key-up triggers at most one action.
            if (e.Key.Equals(System.Windows.Input.Key.Return))
            {
                DoRefund();
            }
        }

        /// <summary>
        /// Adds three models to the container in this order: null, the sale model holding the
        /// refund invoice, and the payment model. SelectedIndex 1 therefore points at the second
        /// one added, the sale model. Both child models run LoadData before they are added.
        /// </summary>
        private void openInvoiceTab(ComplexInvoice invoice)
        {
            AppDoSaleTabViewModel appDoSaleTabViewModel = new AppDoSaleTabViewModel();
            appDoSaleTabViewModel.PrepareData();
            AppDoSaleTabView appDoSaleTabView = new AppDoSaleTabView();
            appDoSaleTabViewModel.AddTabModel(null);
            DoSaleTabViewModel doSaleTabViewModel = new DoSaleTabViewModel();
            doSaleTabViewModel.LoadData();
            doSaleTabViewModel.CanGoPrevious = false;
            doSaleTabViewModel.ComplexInvoice = invoice;
            appDoSaleTabViewModel.AddTabModel(doSaleTabViewModel);
            DoPaymentTabViewModel doPaymentTabViewModel = new DoPaymentTabViewModel();
            doPaymentTabViewModel.LoadData();
            appDoSaleTabViewModel.AddTabModel(doPaymentTabViewModel);
            appDoSaleTabViewModel.SelectedIndex = 1;
            appDoSaleTabViewModel.OnModelChange(appDoSaleTabViewModel, null);
            AppContext.Instance.appViewModel.AddNewTab(appDoSaleTabViewModel, appDoSaleTabView, true, true, true);
        }

        /// <summary>
        /// Empty, because every property setter already raises its own change notification.
        /// </summary>
        protected override void RefreshView()
        {
        }
    }
}
