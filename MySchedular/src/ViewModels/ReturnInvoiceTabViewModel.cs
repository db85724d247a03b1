/*
 * Drives a tab that returns items from an existing invoice. The user loads an original invoice by
 * number, copies its sale records into a return list as negated lines, and creates a new invoice
 * linked to the original. The user can then print that invoice or record a full refund payment on
 * it. Lookups, creation and payment each go through an EventDispatcher event, and each result's
 * Success is checked before its data is used. OriInvoice holds the loaded original and empties
 * both record lists whenever it is set. Invoice holds the created return invoice and feeds
 * ReturnInvoiceNo, CanDoAction and DisplayName. Records form chains through ProductId: a follower
 * record's ProductId holds the Id of the record it follows, so adding or removing a record carries
 * its followers with it.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Common;
using Common.Util;
using Dto;
using MySchedular.Com;
using MySchedular.Other;
using MySchedular.Util;
using MySchedular.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// Registered with MEF under its own concrete type, so the container resolves it by that type.
    /// </summary>
    [Export(typeof(ReturnInvoiceTabViewModel))]
    public class ReturnInvoiceTabViewModel: ManagedViewModel<ReturnInvoiceTabView>, TabModelIntf
    {
        /// <summary>
        /// Raw text from the invoice number box; it is parsed only when LoadInvoice runs.
        /// </summary>
        private string _oriInvoiceNo;
        public string OriInvoiceNo 
        { 
            get { return _oriInvoiceNo; }
            set
            {
                _oriInvoiceNo = value;
                NotifyOfPropertyChange(() => OriInvoiceNo);
            }
        }

        /// <summary>
        /// Resets the tab, parses the typed number and asks the dispatcher for that invoice. It
        /// keeps the invoice only if the current user's vender owns it or the user is SuperAdmin.
        /// </summary>
        public void LoadInvoice()
        {
            // Asks for confirmation only when an original or a created invoice is already present,
            // because the reset below discards both along with the return lines.
            if (!(OriInvoice == null && Invoice == null))
            {
                if (!PopUpUtil.YesOrNo("注意！此操作会清除所有未保存信息，继续？"))
                {
                    return;
                }
            }

            // The reset comes before any validation, so a blank or bad number still leaves the tab
            // empty. Setting OriInvoice to null also replaces both record lists with new empty
            // ones.
            WaitCursor.Show();
            OriInvoice = null;
            Invoice = null;
            InvoicePaid = 0;
            int invoiceNo = -1;
            if (string.IsNullOrWhiteSpace(_oriInvoiceNo))
            {
                return;
            }

            try
            {
                // Convert.ToInt32 throws for text such as "12a" or for values beyond int range.
                // The catch below returns without a message.
                invoiceNo = Convert.ToInt32(OriInvoiceNo.Trim());
            }
            catch
            {
                return;
            }

            // Text such as "-5" parses but is rejected here. Zero passes on to the lookup.
            if (invoiceNo < 0)
            {
                return;
            }

            InvoiceEvent evt = new InvoiceEvent(InvoiceEvent.Find);
            evt.InvoiceNo = invoiceNo;
            InvoiceEventResult result = (InvoiceEventResult)new EventDispatcher().Dispatch(evt);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            // A successful result that carries no invoice is reported as not found.
            if (result.Invoice == null || result.Invoice.Invoice == null)
            {
                PopUpUtil.Error("发票单未找到");
                return;
            }
            if (!CurrentUser.VenderId.Equals(result.Invoice.Invoice.VenderId) && !HasPermission(Permission.SuperAdmin))
            {
                PopUpUtil.AccessDeny(Permission.SuperAdmin);
                return;
            }
            // Assigned last, after every check, so the setter fills OriSaleRecords only for an
            // accepted invoice.
            OriInvoice = result.Invoice;
        }

        private ComplexInvoice _oriInvoice;
        /// <summary>
        /// Each assignment refreshes both summaries and replaces both lists. The return list
        /// therefore never survives a change of original invoice. OriSaleRecords receives the same
        /// record objects that OriInvoice.SaleRecords enumerates.
        /// </summary>
        public ComplexInvoice OriInvoice
        {
            get
            {
                return _oriInvoice;
            }
            set
            {
                _oriInvoice = value;
                NotifyOfPropertyChange(() => OriInvoice);
                NotifyOfPropertyChange(() => OriInvoiceSum);
                NotifyOfPropertyChange(() => ReturnInvoiceSum);

                OriSaleRecords = new BindableCollection<SaleRecordDto>();
                SaleRecords = new BindableCollection<SaleRecordDto>();

                if (OriInvoice != null)
                {
                    foreach (SaleRecordDto dto in OriInvoice.SaleRecords)
                    {
                        OriSaleRecords.Add(dto);
                    }
                }
            }
        }

        private BindableCollection<SaleRecordDto> _oriSaleRecords;
        public BindableCollection<SaleRecordDto> OriSaleRecords
        {
            get { return _oriSaleRecords; }
            set
            {
                _oriSaleRecords = value;
                NotifyOfPropertyChange(() => OriSaleRecords);
            }
        }

        /// <summary>
        /// Row picked in the original-records grid; it is the starting point for AddReturnItem.
        /// </summary>
        private SaleRecordDto _selectedOriSaleRecord;
        public SaleRecordDto SelectedOriSaleRecord
        {
            get { return _selectedOriSaleRecord; }
            set
            {
                _selectedOriSaleRecord = value;
                NotifyOfPropertyChange(() => SelectedOriSaleRecord);
            }
        }

        /// <summary>
        /// Builds multi-line text: customer, subtotal, one line per tax name from TaxAmount in
        /// dictionary order, then total. Returns an empty string when nothing is loaded.
        /// </summary>
        public string OriInvoiceSum
        {
            get
            {
                if (OriInvoice == null)
                {
                    return "";
                }

                string ret = SchedulerResource.C_Customer + ": " + OriInvoice.ShipTo.NameAndNo + "\r\n";
                ret += SchedulerResource.C_SubTotal + ": " + StrUtil.ToCurrency(OriInvoice.Invoice.SubTotal);
                Dictionary<string, decimal> taxAmount = OriInvoice.Invoice.TaxAmount;
                foreach (string key in taxAmount.Keys)
                {
                    ret += "\r\n" + key + ": " + StrUtil.ToCurrency(taxAmount[key]);
                }
                ret += "\r\n" + SchedulerResource.C_Total + ": " + StrUtil.ToCurrency(OriInvoice.Invoice.Total);

                return ret;
            }
        }

        private BindableCollection<SaleRecordDto> _saleRecords;
        public BindableCollection<SaleRecordDto> SaleRecords
        {
            get { return _saleRecords; }
            set
            {
                _saleRecords = value;
                NotifyOfPropertyChange(() => SaleRecords);
            }
        }

        /// <summary>
        /// Row picked in the return-records grid; it is the starting point for RemoveReturnItem.
        /// </summary>
        private SaleRecordDto _selectedSaleRecord;
        public SaleRecordDto SelectedSaleRecord
        {
            get { return _selectedSaleRecord; }
            set
            {
                _selectedSaleRecord = value;
                NotifyOfPropertyChange(() => SelectedSaleRecord);
            }
        }

        /// <summary>
        /// Has two modes. Once a return invoice exists, it shows that saved invoice's figures.
        /// Before then, it computes a preview from the current return lines. Both modes end with
        /// the locally tracked paid amount.
        /// </summary>
        public string ReturnInvoiceSum
        {
            get
            {
                if (Invoice != null)
                {
                    // The customer line is read from OriInvoice even in saved mode; LoadInvoice
                    // clears Invoice and OriInvoice together.
                    string newString = SchedulerResource.C_Customer + ": " + OriInvoice.ShipTo.NameAndNo + "\r\n";
                    newString += SchedulerResource.C_SubTotal + ": " + StrUtil.ToCurrency(Invoice.SubTotal);

                    Dictionary<string, decimal> taxAmount = Invoice.TaxAmount;
                    foreach (string key in taxAmount.Keys)
                    {
                        newString += "\r\n" + key + ": " + StrUtil.ToCurrency(taxAmount[key]);
                    }
                    newString += "\r\n" + SchedulerResource.C_Total + ": " + StrUtil.ToCurrency(Invoice.Total);
                    newString += "\r\n" + SchedulerResource.C_Paid + ": " + StrUtil.ToCurrency(InvoicePaid);
                    return newString;
                }

                if (OriInvoice == null)
                {
                    return "";
                }

                // Preview figures come from Qty times UnitPrice. AddSaleToReturn negates prices
                // and tax amounts, so the totals come out negative. Example: Qty 2 at UnitPrice
                // -10 with one tax of -1.30 gives subtotal -20, that tax -1.30 and total -21.30.
                decimal sum = 0;
                Dictionary<string, decimal> rTax = new Dictionary<string, decimal>();
                if (SaleRecords != null)
                {
                    foreach (SaleRecordDto dto in SaleRecords)
                    {
                        sum += dto.Qty * dto.UnitPrice;
                        foreach (SaleRecordTaxItemDto tax in dto.TaxItems)
                        {
                            if (!rTax.ContainsKey(tax.Name))
                            {
                                rTax.Add(tax.Name, 0);
                            }

                            // Removing and re-adding the key adds the amount to the running total
                            // for that tax name. Taxes with the same name from different lines are
                            // merged into one summary line.
                            decimal v = rTax[tax.Name];
                            rTax.Remove(tax.Name);
                            rTax.Add(tax.Name, v + tax.Amount);
                        }
                    }
                }

                string ret = SchedulerResource.C_Customer + ": " + OriInvoice.ShipTo.NameAndNo + "\r\n";
                ret += SchedulerResource.C_SubTotal + ": " + StrUtil.ToCurrency(sum);

                decimal totalTax = 0;
                foreach (KeyValuePair<string, decimal> kvp in rTax)
                {
                    ret += "\r\n" + kvp.Key + ": " + StrUtil.ToCurrency(kvp.Value);
                    totalTax += kvp.Value;
                }
                ret += "\r\n" + SchedulerResource.C_Total + ": " + StrUtil.ToCurrency(sum + totalTax);
                ret += "\r\n" + SchedulerResource.C_Paid + ": " + StrUtil.ToCurrency(InvoicePaid);

                return ret;
            }
        }

        /// <summary>
        /// Visible only under the ChineseCHS culture. DollarCurrVisible is its exact opposite, so
        /// exactly one of the two is visible. Both are read fresh on each get, and neither raises a
        /// change notification.
        /// </summary>
        public Visibility RmbCurrVisible
        {
            get
            {
                if (SupportedCulture.currentCulture.Equals(SupportedCulture.ChineseCHS))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public Visibility DollarCurrVisible
        {
            get
            {
                if (!SupportedCulture.currentCulture.Equals(SupportedCulture.ChineseCHS))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Copies the selected original record and every follower in its chain into the return list
        /// as negated lines, then refreshes the preview.
        /// </summary>
        public void AddReturnItem()
        {
            WaitCursor.Show();
            if (SelectedOriSaleRecord == null)
            {
                return;
            }

            // A record that follows another record in the original list is refused. The user must
            // pick the record at the head of the chain, which brings its followers along.
            if (FindOriFromDiscount(OriSaleRecords, SelectedOriSaleRecord) != null)
            {
                PopUpUtil.Error("请添加原商品销售记录");
                return;
            }

            // The first copy keeps its own ProductId. The returned Id of each new copy becomes the
            // ProductId of the next follower's copy, which rebuilds the chain among the copies.
            string productId = AddSaleToReturn(SelectedOriSaleRecord, null);
            SaleRecordDto pri = SelectedOriSaleRecord;

            // Each pass looks up the follower of the previous original record. The pass count
            // stops at 20, so a cyclic chain cannot loop forever. Example: A, B following A, C
            // following B gives copies A', then B' with ProductId A'.Id, then C' with ProductId
            // B'.Id.
            int attempt = 0;
            while (true)
            {
                attempt++;
                if (attempt > 20)
                {
                    break;
                }
                pri = FindDiscountForOri(OriSaleRecords, pri);
                if (pri == null)
                {
                    break;
                }
                productId = AddSaleToReturn(pri, productId);
            }
            // Adding to SaleRecords does not pass through the SaleRecords setter, so the summary
            // has to be notified here.
            NotifyOfPropertyChange(() => ReturnInvoiceSum);
        }

        /// <summary>
        /// Mirrors AddReturnItem: it removes the selected return line and then each follower in its
        /// chain, found within the return list.
        /// </summary>
        public void RemoveReturnItem()
        {
            WaitCursor.Show();
            if (SelectedSaleRecord == null)
            {
                return;
            }

            // A line that follows another line in the return list cannot be removed on its own;
            // its head must be removed instead.
            if (FindOriFromDiscount(SaleRecords, SelectedSaleRecord) != null)
            {
                PopUpUtil.Error("请去除原商品销售记录");
                return;
            }

            SaleRecordDto pri = SelectedSaleRecord;
            // pri still refers to the removed line, so its Id can locate the next follower even
            // after the removal.
            RemoveSaleFromReturn(pri);

            int attempt = 0;
            while (true)
            {
                attempt++;
                if (attempt > 20)
                {
                    break;
                }
                pri = FindDiscountForOri(SaleRecords, pri);
                if (pri == null)
                {
                    break;
                }
                RemoveSaleFromReturn(pri);
            }
            NotifyOfPropertyChange(() => SaleRecords);
            NotifyOfPropertyChange(() => ReturnInvoiceSum);
            // The selection is cleared because the selected line is no longer in the list.
            SelectedSaleRecord = null;
        }

        /// <summary>
        /// Removes the first line whose Id matches. It returns at once after Remove, so enumeration
        /// never continues over the changed collection. A missing Id or a null list leaves the list
        /// unchanged.
        /// </summary>
        private void RemoveSaleFromReturn(SaleRecordDto saleRecord)
        {
            if (SaleRecords == null)
            {
                return;
            }
            foreach (SaleRecordDto s in SaleRecords)
            {
                if (s.Id.Equals(saleRecord.Id))
                {
                    SaleRecords.Remove(s);
                    return;
                }
            }
        }

        /// <summary>
        /// Builds a negated copy of a sale record and appends it to SaleRecords. Commission,
        /// UnitPrice and each tax Amount are negated, while Qty, UnitCost and TaxValue are copied
        /// unchanged. When oriItemId is given, it replaces ProductId so the copy follows an earlier
        /// copy. Returns the new copy's Id.
        /// </summary>
        private string AddSaleToReturn(SaleRecordDto saleRecord, string oriItemId)
        {
            SaleRecordDto newItem = new SaleRecordDto();
            newItem.OrderId = saleRecord.OrderId;
            newItem.IsCard = saleRecord.IsCard;
            newItem.CardNo = saleRecord.CardNo;
            newItem.ClientId = saleRecord.ClientId;
            newItem.Commission = 0 - saleRecord.Commission;
            newItem.ProductId = saleRecord.ProductId;
            if (oriItemId != null)
            {
                newItem.ProductId = oriItemId;
            }
            // The prefix marks the copy as a returned item wherever the name is shown.
            newItem.ProductName = "[退货] " + saleRecord.ProductName;
            newItem.ProductInfo = saleRecord.ProductInfo;
            newItem.Qty = saleRecord.Qty;
            newItem.SoldBy = saleRecord.SoldBy;
            newItem.UnitCost = saleRecord.UnitCost;
            newItem.UnitPrice = 0 - saleRecord.UnitPrice;
            newItem.VenderId = saleRecord.VenderId;

            // When the source has no tax items, the copy keeps whatever TaxItems value a new
            // SaleRecordDto starts with.
            if (saleRecord.TaxItems != null)
            {
                newItem.TaxItems = new List<SaleRecordTaxItemDto>();
                foreach (SaleRecordTaxItemDto tax in saleRecord.TaxItems)
                {
                    var taxItem = new SaleRecordTaxItemDto
                    {
                        SaleRecordId = newItem.Id,
                        Name = tax.Name,
                        TaxValue = tax.TaxValue,
                        Amount = 0 - tax.Amount
                    };
                    newItem.TaxItems.Add(taxItem);
                }
            }

            SaleRecords.Add(newItem);
            NotifyOfPropertyChange(() => SaleRecords);
            return newItem.Id;
        }

        /// <summary>
        /// Returns the record in the list whose Id equals dto.ProductId, that is, the record dto
        /// follows. It returns null for a head record or a null list.
        /// </summary>
        private SaleRecordDto FindOriFromDiscount(BindableCollection<SaleRecordDto> saleRecords, SaleRecordDto dto)
        {
            if (saleRecords == null)
            {
                return null;
            }
            foreach (SaleRecordDto c in saleRecords)
            {
                if (c.Id.Equals(dto.ProductId))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Searches in the other direction: returns the first record whose ProductId equals dto.Id.
        /// Only one follower is found per call, so callers walk a single chain.
        /// </summary>
        private SaleRecordDto FindDiscountForOri(BindableCollection<SaleRecordDto> saleRecords, SaleRecordDto dto)
        {
            if (saleRecords == null)
            {
                return null;
            }
            foreach (SaleRecordDto c in saleRecords)
            {
                if (dto.Id.Equals(c.ProductId))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Requires at least one return line and the InvoiceCreate permission. It sends a Create
        /// event that takes its association, ship-to, optional bill-to and vender from the original
        /// invoice, and passes the return lines as they are. It then fetches the saved invoice by
        /// the returned Id.
        /// </summary>
        public void CreateReturnInvoice()
        {
            WaitCursor.Show();
            if (SaleRecords == null || SaleRecords.Count == 0)
            {
                PopUpUtil.Error("无内容");
                return;
            }
            if (!HasPermission(Permission.InvoiceCreate))
            {
                PopUpUtil.AccessDeny(Permission.InvoiceCreate);
                return;
            }

            InvoiceEvent evt = new InvoiceEvent(InvoiceEvent.Create);
            evt.AssoFrom = OriInvoice.Invoice.Id;
            evt.ShipTo = OriInvoice.ShipTo.Id;
            // Bill-to is optional, so the event's BillTo stays unset when the original has none.
            if (OriInvoice.BillTo != null)
            {
                evt.BillTo = OriInvoice.BillTo.Id;
            }
            evt.SaleRecords = SaleRecords;
            evt.VenderId = OriInvoice.Invoice.VenderId;

            InvoiceEventResult result = (InvoiceEventResult)new EventDispatcher().Dispatch(evt);
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            // The create result supplies an Id, and the full invoice record is read back by that
            // Id.
            ReaderEvent readerEvent = new ReaderEvent(ReaderEvent.FindInvoiceDto);
            readerEvent.InvoiceId = result.Id;

            ReaderEventResult readerEventResult = (ReaderEventResult)new EventDispatcher().Dispatch(readerEvent);
            if (!readerEventResult.Success)
            {
                PopUpUtil.Error(readerEventResult.Msg);
                return;
            }

            // The Invoice setter raises notifications for ReturnInvoiceNo and CanDoAction.
            Invoice = readerEventResult.InvoiceDto;
        }

        /// <summary>
        /// Tab title: the refund label, followed by the invoice number once a saved invoice has a
        /// positive number.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                string ret = SchedulerResource.C_RefundInvoice;
                if (Invoice != null && Invoice.InvoiceNo > 0)
                {
                    ret += ": " + Invoice.InvoiceNo.ToString();
                }
                return ret;
            }
        }

        /// <summary>
        /// Exceptions thrown while opening the invoice are shown as an error message instead of
        /// propagating.
        /// </summary>
        public void PrintInvoice()
        {
            if (Invoice == null)
            {
                return;
            }
            if (!HasPermission(Permission.PrintView))
            {
                PopUpUtil.AccessDeny(Permission.PrintView);
                return;
            }
            try
            {
                WaitCursor.Show();
                InvoiceUtil.OpenInvoice(Invoice.Id);
            }
            catch (Exception e)
            {
                PopUpUtil.Error(e.Message);
            }
        }


        /// <summary>
        /// Opens the payment dialog as a full refund of the created invoice. The payment goes
        /// through only if the amount entered equals the invoice total minus what is already paid.
        /// </summary>
        public void DoPayment()
        {
            if (!HasPermission(Permission.InvoicePayment))
            {
                PopUpUtil.AccessDeny(Permission.InvoicePayment);
                return;
            }

            WaitCursor.Show();
            PaymentEditViewModel paymentVm = new PaymentEditViewModel();
            // The ExpandoObject carries window properties to the window manager; here it centers
            // the dialog.
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            paymentVm.PrepareData();
            paymentVm.IsCreating = true;
            paymentVm.DoRefund = true;
            paymentVm.PayFull = true;

            // Reloads the invoice, so Total and Paid come from stored data rather than from the
            // local InvoicePaid.
            ReaderEvent readerEvent = new ReaderEvent(ReaderEvent.FindInvoiceComplex);
            readerEvent.InvoiceId = Invoice.Id;

            ReaderEventResult readerEventResult = (ReaderEventResult)new EventDispatcher().Dispatch(readerEvent);
            if (!readerEventResult.Success)
            {
                PopUpUtil.Error(readerEventResult.Msg);
                return;
            }

            paymentVm.Total = readerEventResult.Invoice.Invoice.Total;
            paymentVm.Paid = readerEventResult.Invoice.Paid;
            string osBillId = null;
            if (readerEventResult.Invoice.BillTo != null)
            {
                osBillId = readerEventResult.Invoice.BillTo.Id;
            }

            // Prefilled with the remaining amount. Example: Total -21.30 and Paid 0 gives Amount
            // -21.30.
            paymentVm.Payment = new PaymentDto
            {
                AccountId = osBillId,
                Amount = paymentVm.Total - paymentVm.Paid
            };
            paymentVm.Payment.TransactionDate = DateTime.Now;

            AppContext.Instance.windowManager.ShowDialog(paymentVm, null, settings);
            // ShowDialog blocks until the dialog closes, so the wait cursor is shown again for the
            // work that follows.
            WaitCursor.Show();
            if (paymentVm.IsCancelled)
            {
                return;
            }
            if (paymentVm.IsCreating)
            {
                // A partial amount is refused. For a refund the total is negative, so the amount
                // has to match the negative remaining amount exactly.
                if (paymentVm.Payment.Amount != paymentVm.Total - paymentVm.Paid)
                {
                    PopUpUtil.Error("请支付全款");
                    return;
                }

                PaymentEvent pe = new PaymentEvent(PaymentEvent.Pay);
                pe.InvoiceId = Invoice.Id;
                pe.Amount = paymentVm.Payment.Amount;
                pe.PayType = paymentVm.SelectedType.Data.Name;
                pe.AccountId = paymentVm.Payment.AccountId;
                // The vender comes from the current user, not from the invoice.
                pe.VenderId = CurrentUser.Vender.Id;

                PaymentEventResult per = (PaymentEventResult)new EventDispatcher().Dispatch(pe);
                if (per.Success)
                {
                    PopUpUtil.Info(SchedulerResource.Msg_Payment_Success);
                    // Updated locally as the prior paid amount plus this payment, for example 0 +
                    // -21.30 = -21.30. That value appears in the paid line of ReturnInvoiceSum.
                    InvoicePaid = paymentVm.Paid + paymentVm.Payment.Amount;
                    NotifyOfPropertyChange(() => ReturnInvoiceSum);
                }
                else
                {
                    PopUpUtil.Error(per.Msg);
                }
            }
        }

        /// <summary>
        /// The created return invoice. It stays null until CreateReturnInvoice succeeds and is set
        /// back to null by LoadInvoice.
        /// </summary>
        private InvoiceDto _invoice;
        public InvoiceDto Invoice
        {
            get
            {
                return _invoice;
            }
            set
            {
                _invoice = value;
                NotifyOfPropertyChange(() => Invoice);
                NotifyOfPropertyChange(() => ReturnInvoiceNo);
                NotifyOfPropertyChange(() => CanDoAction);
            }
        }

        /// <summary>
        /// Running paid amount for the return invoice, shown in the summary. LoadInvoice sets it
        /// back to 0, and DoPayment raises it after each successful payment.
        /// </summary>
        private decimal _invoicePaid;
        public decimal InvoicePaid
        {
            get
            {
                return _invoicePaid;
            }
            set
            {
                _invoicePaid = value;
                NotifyOfPropertyChange(() => InvoicePaid);
                NotifyOfPropertyChange(() => InvoicePaid);
            }
        }

        /// <summary>
        /// Empty text until a return invoice exists.
        /// </summary>
        public string ReturnInvoiceNo
        {
            get
            {
                if (_invoice == null)
                {
                    return "";
                }
                return _invoice.InvoiceNo.ToString();
            }
        }

        /// <summary>
        /// True only when a return invoice exists with a positive number. The Invoice setter raises
        /// its change notification so bindings update.
        /// </summary>
        public bool CanDoAction
        {
            get
            {
                return _invoice != null && _invoice.InvoiceNo > 0;
            }
        }

        /// <summary>
        /// Set by SetTabItem. RefreshView writes the title into it.
        /// </summary>
        private TabItem tabItem;
        /// <summary>
        /// Sends the title update through the WPF dispatcher, so it works even when called off the
        /// UI thread. A ClosableTab takes the title through Title, and any other tab through
        /// Header.
        /// </summary>
        protected override void RefreshView()
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (tabItem != null)
                {
                    if (tabItem is ClosableTab)
                    {
                        ClosableTab cb = (ClosableTab)tabItem;
                        cb.Title = DisplayName;
                    }
                    else
                    {
                        tabItem.Header = DisplayName;
                    }
                }
            });
        }

        /// <summary>
        /// Stores the tab and sets its title right away without going through the dispatcher. It
        /// must therefore run on the tab's UI thread, since WPF controls reject access from other
        /// threads.
        /// </summary>
        public void SetTabItem(TabItem tab)
        {
            tabItem = tab;
            if (tabItem != null)
            {
                if (tabItem is ClosableTab)
                {
                    ClosableTab cb = (ClosableTab)tabItem;
                    cb.Title = DisplayName;
                }
                else
                {
                    tabItem.Header = DisplayName;
                }
            }
        }
    }
}
