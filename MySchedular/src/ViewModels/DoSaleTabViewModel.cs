using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Common;
using Common.Util;
using Dto;
using MySchedular.Util;
using MySchedular.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Dynamic;
using System.Windows;

namespace MySchedular.ViewModels
{
    /// <summary>
    /// The sale step of the sale wizard (AppDoSaleTabViewModel), between the appointment and the
    /// payment. It lists the sale records of one invoice, takes the customer, adds products,
    /// services, prepaid and billable items and discounts, and saves the invoice before going on
    /// to the payment. A saved invoice can only be voided here, not changed.
    /// </summary>
    [Export(typeof(DoSaleTabViewModel))]
    public class DoSaleTabViewModel : ManagedViewModel<DoSaleTabView>, IWizardTab
    {
        public event EventHandler<EventArgs> ModelChangeEventHandler;
        public event EventHandler<EventArgs> InfoChangeEventHandler;
        public event EventHandler<EventArgs> GoNextEventHandler;
        public event EventHandler<EventArgs> GoPreviousEventHandler;

        #region Data Members

        private ComplexInvoice _complexInvoice = new ComplexInvoice();
        /// <summary>
        /// The lines in the order they are shown. Records already stored have a RecordNo above 0;
        /// the ones added here get theirs when the invoice is saved.
        /// </summary>
        private List<SaleRecordDto> _saleRecords = new List<SaleRecordDto>();
        private IList<TaxItemDto> _taxItems;
        private string _saleMsg = "";
        private bool _canGoPrevious = true;

        public override string DisplayName
        {
            get
            {
                // With lines worth 100 before a tax of 13 this shows the sale caption followed by
                // [113], in currency format.
                return SchedulerResource.C_Sale + " [" + StrUtil.ToCurrency(Total) + "]";
            }
        }

        /// <summary>
        /// The invoice being sold, as the wizard and the invoice screens hand it over. A null
        /// value starts an empty sale. The messages of an earlier sale are cleared.
        /// </summary>
        public ComplexInvoice ComplexInvoice
        {
            get { return _complexInvoice; }
            set
            {
                _complexInvoice = value ?? new ComplexInvoice();
                _saleRecords = new List<SaleRecordDto>();
                if (_complexInvoice.SaleRecords != null)
                {
                    _saleRecords.AddRange(_complexInvoice.SaleRecords);
                }
                _saleMsg = "";
                NotifyOfPropertyChange(() => ComplexInvoice);
                NotifyOfPropertyChange(() => Invoice);
                NotifyOfPropertyChange(() => SaleMsg);
                RefreshView();
            }
        }

        /// <summary>
        /// Null until the invoice is stored; the wizard hands its Id to the payment step.
        /// </summary>
        public InvoiceDto Invoice
        {
            get { return _complexInvoice.Invoice; }
        }

        /// <summary>
        /// An invoice counts as saved once it has a number; Ids are given to every new DTO, so
        /// they tell nothing.
        /// </summary>
        private bool IsSaved
        {
            get { return Invoice != null && Invoice.InvoiceNo > 0; }
        }

        /// <summary>
        /// Set by callers that open the wizard at this step with no step before it.
        /// </summary>
        public bool CanGoPrevious
        {
            get { return _canGoPrevious; }
            set
            {
                _canGoPrevious = value;
                NotifyOfPropertyChange(() => CanGoPrevious);
                NotifyOfPropertyChange(() => CanDoPrevious);
            }
        }

        public ClientDto ShipTo
        {
            get { return _complexInvoice.ShipTo; }
        }

        public ClientDto BillTo
        {
            get { return _complexInvoice.BillTo; }
        }

        public string ShipToStr
        {
            get
            {
                string shipToStr = (ShipTo == null) ? SchedulerResource.C_UNKNOWN : ShipTo.NameAndNo;
                return SchedulerResource.C_Customer + ": " + shipToStr;
            }
        }

        public string BillToStr
        {
            get
            {
                string billToStr = (BillTo == null) ? SchedulerResource.C_UNKNOWN : BillTo.NameNoAndCredits;
                return SchedulerResource.Title_Invoice_BillTo + ":\r\n " + billToStr;
            }
        }

        public string CustInfo
        {
            get
            {
                return ShipToStr + "\r\n" + BillToStr;
            }
        }

        /// <summary>
        /// Empty until the invoice is saved.
        /// </summary>
        public string InvoiceNoLabel
        {
            get
            {
                if (!IsSaved)
                {
                    return "";
                }
                return SchedulerResource.C_InvoiceNo + ": #" + Invoice.InvoiceNo.ToString();
            }
        }

        /// <summary>
        /// One entry per line, numbered from 1 so that equal lines can still be told apart when
        /// one is selected.
        /// </summary>
        public BindableCollection<string> SaleRecordsStrs
        {
            get
            {
                BindableCollection<string> strs = new BindableCollection<string>();
                for (int i = 0; i < _saleRecords.Count; i++)
                {
                    strs.Add((i + 1).ToString() + ". " + _saleRecords[i].SaleStr);
                }
                return strs;
            }
        }

        private string _selectedSaleRecordsStr;
        public string SelectedSaleRecordsStr
        {
            get { return _selectedSaleRecordsStr; }
            set
            {
                _selectedSaleRecordsStr = value;
                NotifyOfPropertyChange(() => SelectedSaleRecordsStr);
            }
        }

        /// <summary>
        /// The line behind the selected entry; null when nothing is selected.
        /// </summary>
        private SaleRecordDto SelectedSaleRecord
        {
            get
            {
                int i = _selectedSaleRecordsStr == null ? -1 : SaleRecordsStrs.IndexOf(_selectedSaleRecordsStr);
                return i < 0 ? null : _saleRecords[i];
            }
        }

        /// <summary>
        /// The notes that come with the products sold, such as what an item converts into.
        /// </summary>
        public string SaleMsg
        {
            get { return _saleMsg; }
            set
            {
                _saleMsg = value;
                NotifyOfPropertyChange(() => SaleMsg);
            }
        }

        private decimal SubTotal
        {
            get
            {
                decimal sum = 0;
                foreach (SaleRecordDto dto in _saleRecords)
                {
                    sum += dto.Qty * dto.UnitPrice;
                }
                return sum;
            }
        }

        /// <summary>
        /// Tax amounts summed by tax name over all lines, so a GST of 1.30 and one of -0.13 show as
        /// one GST of 1.17.
        /// </summary>
        private Dictionary<string, decimal> TaxAmount
        {
            get
            {
                Dictionary<string, decimal> taxes = new Dictionary<string, decimal>();
                foreach (SaleRecordDto dto in _saleRecords)
                {
                    if (dto.TaxItems == null)
                    {
                        continue;
                    }
                    foreach (SaleRecordTaxItemDto tax in dto.TaxItems)
                    {
                        if (!taxes.ContainsKey(tax.Name))
                        {
                            taxes.Add(tax.Name, 0);
                        }
                        taxes[tax.Name] = taxes[tax.Name] + tax.Amount;
                    }
                }
                return taxes;
            }
        }

        private decimal Total
        {
            get
            {
                decimal total = SubTotal;
                foreach (decimal amount in TaxAmount.Values)
                {
                    total += amount;
                }
                return total;
            }
        }

        /// <summary>
        /// Subtotal, each tax and the total of the lines; a saved invoice also shows what has been
        /// paid and the balance.
        /// </summary>
        public string SaleSumMsg
        {
            get
            {
                string ret = SchedulerResource.C_SubTotal + ": " + StrUtil.ToCurrency(SubTotal);
                foreach (KeyValuePair<string, decimal> kvp in TaxAmount)
                {
                    ret += "\r\n" + kvp.Key + ": " + StrUtil.ToCurrency(kvp.Value);
                }
                ret += "\r\n" + SchedulerResource.C_Total + ": " + StrUtil.ToCurrency(Total);
                if (IsSaved)
                {
                    ret += "\r\n" + SchedulerResource.C_Paid + ": " + StrUtil.ToCurrency(_complexInvoice.Paid);
                    ret += "\r\n" + SchedulerResource.C_Balance + ": " + StrUtil.ToCurrency(Total - _complexInvoice.Paid);
                }
                return ret;
            }
        }

        #endregion

        #region Guards

        // Lines and the customer can change only until the invoice is saved: there is no way to
        // change a stored invoice but to void it.
        public bool CanOpenPatientSearch { get { return !IsSaved; } }
        public bool CanClearPatientSelect { get { return !IsSaved; } }
        public bool CanSelectBillableItem { get { return !IsSaved; } }
        public bool CanSelectProd { get { return !IsSaved; } }
        public bool CanSelectService { get { return !IsSaved; } }
        public bool CanSelectPreItem { get { return !IsSaved; } }
        public bool CanDoFivePerOff { get { return !IsSaved; } }
        public bool CanDoTenPerOff { get { return !IsSaved; } }
        public bool CanDoTwtyPerOff { get { return !IsSaved; } }
        public bool CanDoOtherOff { get { return !IsSaved; } }
        public bool CanInvalidateInvoice { get { return IsSaved; } }
        public bool CanDoPrevious { get { return _canGoPrevious; } }

        #endregion

        /// <summary>
        /// Re-announces everything worked out from the invoice and its lines, and tells the wizard
        /// so that its header follows the total.
        /// </summary>
        protected override void RefreshView()
        {
            NotifyOfPropertyChange(() => SaleRecordsStrs);
            NotifyOfPropertyChange(() => SaleSumMsg);
            NotifyOfPropertyChange(() => ShipToStr);
            NotifyOfPropertyChange(() => CustInfo);
            NotifyOfPropertyChange(() => InvoiceNoLabel);
            NotifyOfPropertyChange(() => DisplayName);
            NotifyOfPropertyChange(() => CanOpenPatientSearch);
            NotifyOfPropertyChange(() => CanClearPatientSelect);
            NotifyOfPropertyChange(() => CanSelectBillableItem);
            NotifyOfPropertyChange(() => CanSelectProd);
            NotifyOfPropertyChange(() => CanSelectService);
            NotifyOfPropertyChange(() => CanSelectPreItem);
            NotifyOfPropertyChange(() => CanDoFivePerOff);
            NotifyOfPropertyChange(() => CanDoTenPerOff);
            NotifyOfPropertyChange(() => CanDoTwtyPerOff);
            NotifyOfPropertyChange(() => CanDoOtherOff);
            NotifyOfPropertyChange(() => CanInvalidateInvoice);
            if (InfoChangeEventHandler != null)
            {
                InfoChangeEventHandler(this, null);
            }
        }

        /// <summary>
        /// Loads the taxes that products and services added here are charged with. On failure the
        /// taxes stay unloaded and lines are added without tax.
        /// </summary>
        public void LoadData()
        {
            TaxItemEventResult result = (TaxItemEventResult)new EventDispatcher().Dispatch(new TaxItemEvent(TaxItemEvent.GetAll));
            if (result.Success)
            {
                _taxItems = result.TaxItems;
            }
        }

        #region Customer

        /// <summary>
        /// The customer found is both ship-to and bill-to, as for a sale made from an appointment.
        /// </summary>
        public void OpenPatientSearch()
        {
            PatientSearchViewModel dialog = new PatientSearchViewModel();
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(dialog, null, settings);
            if (dialog.IsCancelled || dialog.SelectedPatient == null)
            {
                return;
            }

            WaitCursor.Show();
            CustEventResult result = (CustEventResult)new EventDispatcher().Dispatch(new CustEvent(CustEvent.FindById) { CustId = dialog.SelectedPatient.Id });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            if (result.Client == null)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_Appt_FindPatientRec);
                return;
            }
            _complexInvoice.ShipTo = result.Client;
            _complexInvoice.BillTo = result.Client;
            RefreshView();
        }

        public void ClearPatientSelect()
        {
            _complexInvoice.ShipTo = null;
            _complexInvoice.BillTo = null;
            RefreshView();
        }

        #endregion

        #region Items

        /// <summary>
        /// Adds stored sale records of the customer that are on no invoice yet; those already
        /// listed are left out of the choice.
        /// </summary>
        public void SelectBillableItem()
        {
            if (ShipTo == null)
            {
                PopUpUtil.Error(SchedulerResource.Err_Cust_Info_Missing);
                return;
            }
            List<string> listed = new List<string>();
            foreach (SaleRecordDto dto in _saleRecords)
            {
                listed.Add(dto.Id);
            }

            BillableItemSelectViewModel dialog = new BillableItemSelectViewModel();
            dialog.LoadData(ShipTo.Id, string.Join(",", listed));
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(dialog, null, settings);
            if (dialog.IsCancelled || dialog.SelectedItem == null)
            {
                return;
            }
            AddLine(dialog.SelectedItem);
        }

        public void SelectProd()
        {
            WaitCursor.Show();
            ProductEventResult result = (ProductEventResult)new EventDispatcher().Dispatch(new ProductEvent(ProductEvent.FindActive));
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }

            ProductSelectViewModel dialog = new ProductSelectViewModel();
            dialog.Prods = new BindableCollection<MyProductDto>(result.Products ?? new List<MyProductDto>());
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(dialog, null, settings);
            if (dialog.IsCancelled || dialog.SelectedProd == null)
            {
                return;
            }

            MyProductDto prod = dialog.SelectedProd;
            SaleRecordDto sr = NewLine(prod.Id, prod.Name, prod.Info, prod.Price);
            sr.UnitCost = prod.Cost;
            foreach (TaxItemDto tax in TaxItems)
            {
                if (prod.HasTax(tax.Id))
                {
                    sr.AddTax(tax.Name, tax.TaxValue);
                }
            }
            // The product's note is trimmed of the line break it starts with.
            string msg = prod.SaleMsg.Trim();
            if (!string.IsNullOrEmpty(msg))
            {
                SaleMsg = string.IsNullOrEmpty(_saleMsg) ? msg : _saleMsg + "\r\n" + msg;
            }
            AddLine(sr);
        }

        /// <summary>
        /// Offers the services of this store, those of the head office first, as the appointment
        /// editor does.
        /// </summary>
        public void SelectService()
        {
            WaitCursor.Show();
            MyServEventResult result = (MyServEventResult)new EventDispatcher().Dispatch(new MyServEvent(MyServEvent.FindAvailByVender) { VenderId = CurrentUser.Vender.Id });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            BindableCollection<ServiceDto> services = new BindableCollection<ServiceDto>();
            if (result.MasterServices != null)
            {
                foreach (ServiceDto item in result.MasterServices)
                {
                    services.Add(item);
                }
            }
            if (result.Services != null)
            {
                foreach (ServiceDto item in result.Services)
                {
                    services.Add(item);
                }
            }

            ServiceSelectViewModel dialog = new ServiceSelectViewModel();
            dialog.Services = services;
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(dialog, null, settings);
            if (dialog.IsCancelled || dialog.SelectedService == null)
            {
                return;
            }

            ServiceDto svc = dialog.SelectedService;
            SaleRecordDto sr = NewLine(svc.Id, svc.Name, svc.Description, svc.Fee);
            foreach (TaxItemDto tax in TaxItems)
            {
                if (svc.HasTax(tax.Id))
                {
                    sr.AddTax(tax.Name, tax.TaxValue);
                }
            }
            AddLine(sr);
        }

        /// <summary>
        /// Uses up one item the customer bought in advance. Its value was paid on the invoice it
        /// came from, so the line costs nothing; the line's ProductId names the item, which is
        /// how the item is known to be consumed.
        /// </summary>
        public void SelectPreItem()
        {
            if (ShipTo == null)
            {
                PopUpUtil.Error(SchedulerResource.Err_Cust_Info_Missing);
                return;
            }
            List<string> listed = new List<string>();
            foreach (SaleRecordDto dto in _saleRecords)
            {
                listed.Add(dto.ProductId);
            }

            InStoreItemSelectViewModel dialog = new InStoreItemSelectViewModel();
            dialog.LoadData(ShipTo.Id, string.Join(",", listed));
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(dialog, null, settings);
            if (dialog.IsCancelled || dialog.SelectedInStoreItem == null)
            {
                return;
            }

            PrePurchasedItemDto item = dialog.SelectedInStoreItem;
            AddLine(NewLine(item.Id, item.Label, item.NameAndPrice, 0));
        }

        /// <summary>
        /// A new line of one unit, sold to the current customer by the signed-in user's staff
        /// resource, if the account has one.
        /// </summary>
        private SaleRecordDto NewLine(string productId, string name, string info, decimal unitPrice)
        {
            SaleRecordDto sr = new SaleRecordDto();
            sr.ProductId = productId;
            sr.ProductName = name;
            sr.ProductInfo = info;
            sr.UnitPrice = unitPrice;
            sr.Qty = 1;
            sr.ClientId = ShipTo == null ? null : ShipTo.Id;
            sr.VenderId = CurrentUser.Vender.Id;
            sr.SoldBy = CurrentUser.MyResource == null ? null : CurrentUser.MyResource.Id;
            return sr;
        }

        private void AddLine(SaleRecordDto sr)
        {
            _saleRecords.Add(sr);
            RefreshView();
        }

        /// <summary>
        /// Taxes are loaded at the first use when LoadData was not called.
        /// </summary>
        private IList<TaxItemDto> TaxItems
        {
            get
            {
                if (_taxItems == null)
                {
                    LoadData();
                }
                return _taxItems ?? new List<TaxItemDto>();
            }
        }

        #endregion

        #region Discounts

        public void DoFivePerOff()
        {
            AddPercentOff(5, SchedulerResource.Label_5PerOff);
        }

        public void DoTenPerOff()
        {
            AddPercentOff(10, SchedulerResource.Label_10PerOff);
        }

        public void DoTwtyPerOff()
        {
            AddPercentOff(20, SchedulerResource.Label_20PerOff);
        }

        /// <summary>
        /// Asks for a percentage or an amount off the selected line.
        /// </summary>
        public void DoOtherOff()
        {
            SaleRecordDto ori = DiscountableLine();
            if (ori == null)
            {
                return;
            }
            OtherDiscountViewModel dialog = new OtherDiscountViewModel();
            dialog.InvoiceItem = ori;
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog(dialog, null, settings);
            if (!dialog.IsOK || dialog.DisAmount == 0)
            {
                return;
            }
            AddDiscount(ori, Math.Round(dialog.DisAmount, 2), SchedulerResource.Label_OtherOff);
        }

        /// <summary>
        /// Example: 10 % off a line of 2 at 25.00 adds a discount line of -5.00.
        /// </summary>
        private void AddPercentOff(decimal percent, string label)
        {
            SaleRecordDto ori = DiscountableLine();
            if (ori == null)
            {
                return;
            }
            AddDiscount(ori, Math.Round(ori.UnitPrice * ori.Qty * percent / 100, 2), label);
        }

        /// <summary>
        /// The selected line, when it is a sale with an amount and not itself a discount; the user
        /// is told otherwise. A free line, such as a prepaid item, has nothing to take off.
        /// </summary>
        private SaleRecordDto DiscountableLine()
        {
            SaleRecordDto ori = SelectedSaleRecord;
            if (ori == null || ori.UnitPrice * ori.Qty == 0 || FindLineById(ori.ProductId) != null)
            {
                PopUpUtil.Error(SchedulerResource.Msg_PleaseSelectItem);
                return null;
            }
            return ori;
        }

        /// <summary>
        /// A discount is a line of its own with a negative price, tied to the line it lowers by
        /// its ProductId holding that line's Id, and carrying the same taxes so that they shrink
        /// with it. A second discount of the same sale hangs off the last one, so the ties form a
        /// chain that a refund can follow (ReturnInvoiceTabViewModel).
        /// </summary>
        private void AddDiscount(SaleRecordDto ori, decimal amount, string label)
        {
            SaleRecordDto last = ori;
            // At most 20 links are followed, so a cycle cannot hold the loop.
            for (int i = 0; i < 20; i++)
            {
                SaleRecordDto next = FindDiscountFor(last);
                if (next == null)
                {
                    break;
                }
                last = next;
            }

            SaleRecordDto dis = NewLine(last.Id, label + ": " + ori.ProductName, ori.ProductInfo, 0 - amount);
            dis.ClientId = ori.ClientId;
            dis.SoldBy = ori.SoldBy;
            if (ori.TaxItems != null)
            {
                foreach (SaleRecordTaxItemDto tax in ori.TaxItems)
                {
                    dis.AddTax(tax.Name, tax.TaxValue);
                }
            }
            AddLine(dis);
        }

        private SaleRecordDto FindLineById(string id)
        {
            foreach (SaleRecordDto dto in _saleRecords)
            {
                if (dto.Id.Equals(id))
                {
                    return dto;
                }
            }
            return null;
        }

        private SaleRecordDto FindDiscountFor(SaleRecordDto ori)
        {
            foreach (SaleRecordDto dto in _saleRecords)
            {
                if (ori.Id.Equals(dto.ProductId))
                {
                    return dto;
                }
            }
            return null;
        }

        #endregion

        #region Wizard

        public void DoPrevious()
        {
            if (GoPreviousEventHandler != null)
            {
                GoPreviousEventHandler(this, null);
            }
        }

        /// <summary>
        /// Stores the invoice unless it is stored already, reloads it, then lets the wizard hand
        /// it to the payment step and move on. Records already stored are put on a new invoice as
        /// they are; when lines were added here, the invoice is created together with them.
        /// </summary>
        public void DoSaveAndNext()
        {
            if (!IsSaved)
            {
                if (!HasPermission(Permission.InvoiceCreate))
                {
                    PopUpUtil.AccessDeny(Permission.InvoiceCreate);
                    return;
                }
                if (_saleRecords.Count == 0)
                {
                    PopUpUtil.Error(SchedulerResource.Msg_PleaseSelectItem);
                    return;
                }
                if (ShipTo == null)
                {
                    PopUpUtil.Error(SchedulerResource.Err_Cust_Info_Missing);
                    return;
                }

                WaitCursor.Show();
                List<string> storedIds = new List<string>();
                bool hasNew = false;
                foreach (SaleRecordDto dto in _saleRecords)
                {
                    if (dto.RecordNo > 0)
                    {
                        storedIds.Add(dto.Id);
                    }
                    else
                    {
                        // A line added before the customer was chosen is sold to the customer
                        // now on the invoice.
                        dto.ClientId = ShipTo.Id;
                        hasNew = true;
                    }
                }
                string billTo = BillTo == null ? ShipTo.Id : BillTo.Id;

                ComplexInvoice saved;
                if (hasNew)
                {
                    // Copies are sent: in this process the backend numbers the records it is
                    // given, and a failed save must leave the lines here unnumbered.
                    List<SaleRecordDto> records = new List<SaleRecordDto>();
                    foreach (SaleRecordDto dto in _saleRecords)
                    {
                        records.Add(dto.TranslateTo<SaleRecordDto>());
                    }
                    InvoiceEventResult created = (InvoiceEventResult)new EventDispatcher().Dispatch(new InvoiceEvent(InvoiceEvent.Create)
                    {
                        SaleRecords = records,
                        ShipTo = ShipTo.Id,
                        BillTo = billTo,
                        VenderId = CurrentUser.Vender.Id
                    });
                    if (!created.Success)
                    {
                        PopUpUtil.Error(created.Msg);
                        return;
                    }
                    // Create answers with the new invoice's Id only.
                    InvoiceEventResult found = (InvoiceEventResult)new EventDispatcher().Dispatch(new InvoiceEvent(InvoiceEvent.Find) { InvoiceId = created.Id });
                    if (!found.Success)
                    {
                        PopUpUtil.Error(found.Msg);
                        return;
                    }
                    saved = found.Invoice;
                }
                else
                {
                    InvoiceEventResult created = (InvoiceEventResult)new EventDispatcher().Dispatch(new InvoiceEvent(InvoiceEvent.CreateInvoceFromSaleRecords)
                    {
                        SaleRecordIds = storedIds,
                        ShipTo = ShipTo.Id,
                        BillTo = billTo,
                        VenderId = CurrentUser.Vender.Id
                    });
                    if (!created.Success)
                    {
                        PopUpUtil.Error(created.Msg);
                        return;
                    }
                    saved = created.Invoice;
                }
                if (saved == null || saved.Invoice == null)
                {
                    PopUpUtil.Error(SchedulerResource.ErrMsg_Invoice_NotFound);
                    return;
                }
                // The notes of the products sold stay on show after the reload.
                string saleMsg = _saleMsg;
                ComplexInvoice = saved;
                SaleMsg = saleMsg;
            }

            if (ModelChangeEventHandler != null)
            {
                ModelChangeEventHandler(this, null);
            }
            if (GoNextEventHandler != null)
            {
                GoNextEventHandler(this, null);
            }
        }

        /// <summary>
        /// Voids the saved invoice after the user gives a reason, as the invoice list does: the
        /// invoice is deleted and kept in the trash bin with that reason, while its sale records
        /// stay, listed here again to go on a new invoice. An invoice with payments is refused.
        /// </summary>
        public void InvalidateInvoice()
        {
            if (!IsSaved)
            {
                return;
            }
            if (!HasPermission(Permission.InvoiceEdit))
            {
                PopUpUtil.AccessDeny(Permission.InvoiceEdit);
                return;
            }
            if (_complexInvoice.Paid > 0)
            {
                PopUpUtil.Error(SchedulerResource.Msg_Not_DeleteInvoiceWithPayment);
                return;
            }
            InputDialogOkOrCancel input = new InputDialogOkOrCancel(
                SchedulerResource.Msg_WillDeleteInvoice + "\r\n" + SchedulerResource.Msg_InputReasonForDelete, "");
            if (input.ShowDialog() != true)
            {
                return;
            }

            WaitCursor.Show();
            InvoiceEventResult result = (InvoiceEventResult)new EventDispatcher().Dispatch(new InvoiceEvent(InvoiceEvent.DeleteById)
            {
                InvoiceId = Invoice.Id,
                Comment = input.Answer
            });
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            PopUpUtil.Info(result.Msg);

            _complexInvoice.Invoice = null;
            _complexInvoice.Paid = 0;
            NotifyOfPropertyChange(() => Invoice);
            RefreshView();
            if (ModelChangeEventHandler != null)
            {
                ModelChangeEventHandler(this, null);
            }
        }

        #endregion
    }
}
