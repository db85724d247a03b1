/*
 * Backs a dialog that edits one invoice line: name, info, quantity, unit price and the taxes that
 * apply. PrepareData has to load TaxItems before InvoiceItem is assigned, because the setter
 * builds one TaxSelectModel per tax item. Each editable property, and each tax toggle, raises a
 * change on ItemSummary so the summary text recomputes. DoSave copies the edited values back into
 * the same SaleRecordDto instance and sets IsOK.
 */
using AppResource;
using Common.Util;
using MySchedular.Other;
using MySchedular.Util;
using MySchedular.Views;
using RemoteDto;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(InvoiceItemEditViewModel))]
    public class InvoiceItemEditViewModel : ManagedViewModel<InvoiceItemEditView>
    {
        private string _displayName = "Modify item info";
        public override string DisplayName { get { return _displayName; } set { _displayName = value; } }

        private SaleRecordDto _invoiceItem;
        /// <summary>
        /// Copies the record into the editable properties, using empty defaults when the value is
        /// null. Each tax option starts selected when the record already has that tax by name.
        /// </summary>
        public SaleRecordDto InvoiceItem
        {
            get { return _invoiceItem; }
            set {
                _invoiceItem = value;
                NotifyOfPropertyChange(() => InvoiceItem);
                ItemName = InvoiceItem == null ? null : InvoiceItem.ProductName;
                ItemInfo = InvoiceItem == null ? null : InvoiceItem.ProductInfo;
                Qty = InvoiceItem == null ? 0 : InvoiceItem.Qty;
                UnitPrice = InvoiceItem == null ? 0 : InvoiceItem.UnitPrice;
                var list = new List<TaxSelectModel>();
                foreach (var tx in TaxItems)
                {
                    var tm = new TaxSelectModel()
                    {
                        Data = tx, IsSelected = InvoiceItem != null && InvoiceItem.HasTax(tx.Name)
                    };
                    // Toggling a tax only needs the summary to recompute, so the handler just
                    // raises ItemSummary.
                    tm.SelectEventHandler += TaxOptOnSelect;
                    list.Add(tm);
                }
                TaxOptions = list; 
                
            }
        }

        public void TaxOptOnSelect(object sender, EventArgs args)
        {
            NotifyOfPropertyChange(() => ItemSummary);
        }
		
        public string ItemName
        {
            get { return _itemName; }
            set { _itemName = value; NotifyOfPropertyChange(() => ItemName); NotifyOfPropertyChange(() => ItemSummary); }
        }

        public string ItemInfo
        {
            get { return _itemInfo; }
            set { _itemInfo = value; NotifyOfPropertyChange(() => ItemInfo); NotifyOfPropertyChange(() => ItemSummary); }
        }

        public int Qty
        {
            get { return _qty; }
            set { _qty = value; NotifyOfPropertyChange(() => Qty); NotifyOfPropertyChange(() => ItemSummary); }
        }

        public decimal UnitPrice
        {
            get { return _unitPrice; }
            set { _unitPrice = value; NotifyOfPropertyChange(() => UnitPrice); NotifyOfPropertyChange(() => ItemSummary); }
        }

        /// <summary>
        /// Tax is summed from each selected rate as a percentage of the pre-tax total. With price
        /// 10, quantity 3 and 5% and 8% selected, that is 30, then 1.5 + 2.4 = 3.9. The Total line
        /// shows the pre-tax 30.
        /// </summary>
        public string ItemSummary
        {
            get {
                decimal totalPreTax = UnitPrice * Qty;
                decimal allTax = 0;
                foreach (var tx in TaxOptions)
                {
                    if (tx.IsSelected)
                    {
                        allTax += totalPreTax * tx.Data.TaxValue / 100;
                    }
                }
                return ItemName +" X "+Qty+"\r\n"+SchedulerResource.C_TaxRate+": "+StrUtil.ToCurrency(allTax)+"\r\n"+ SchedulerResource.C_Total +": "+ StrUtil.ToCurrency(totalPreTax);
            }
        }

        public List<TaxSelectModel> TaxOptions
        {
            get { return _taxOptions; }
            set { 
                _taxOptions = value;
                NotifyOfPropertyChange(() => TaxOptions);
            }
        }

        public bool IsOK = false;
        /// <summary>
        /// Writes only name, info, quantity and unit price into InvoiceItem. The tax choices stay
        /// in TaxOptions.
        /// </summary>
        public void DoSave()
        {
            IsOK = true;
            InvoiceItem.ProductName = ItemName;
            InvoiceItem.ProductInfo = ItemInfo;
            InvoiceItem.Qty = Qty;
            InvoiceItem.UnitPrice = UnitPrice;            
            TryClose();

        }

        /// <summary>
        /// Escape closes without touching the record or IsOK.
        /// </summary>
        public void PreviewKeyUp(System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                TryClose();
            }
            if (e.Key.Equals(Key.Return))
            {
                DoSave();
            }
        }

        string _itemName;
        string _itemInfo;
        int _qty;
        decimal _unitPrice;
        List<TaxSelectModel> _taxOptions;

        protected override void RefreshView()
        {
            
        }

        IList<TaxItemDto> TaxItems
        {
            get;
            set;
        }

        /// <summary>
        /// Fetches every tax item through a GetAll TaxItemEvent. It casts the result directly to
        /// TaxItemEventResult.
        /// </summary>
        public void PrepareData()
        {
            var loader = new EventDispatcher();
            var result = (RemoteAppEvent.Result.TaxItemEventResult)loader.Dispatch(new RemoteAppEvent.Event.TaxItemEvent(RemoteAppEvent.Event.TaxItemEvent.GetAll));
            TaxItems = result.TaxItems;
        }
    }
}
