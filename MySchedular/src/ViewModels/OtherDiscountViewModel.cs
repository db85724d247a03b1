/*
 * Dialog for applying a discount to one sale line, kept in step both as a percentage and as an
 * amount of the line total (unit price times quantity). The caller sets InvoiceItem, shows the
 * dialog, then reads IsOK and the discount. Return confirms and Escape closes without setting
 * IsOK.
 */
using AppResource;
using Caliburn.Micro;
using Common.Util;
using Dto;
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace MySchedular.ViewModels {

    [Export(typeof(OtherDiscountViewModel))]
    public class OtherDiscountViewModel : Screen {

        private String _displayName = SchedulerResource.DisplayName_OtherDiscount;

        private SaleRecordDto _invoiceItem;
        private decimal _disPer = 0;
        private decimal _disAmount = 0;
        public Boolean IsOK = false;

        public override string DisplayName {
            get => _displayName;
            set => _displayName = value;
        }

        public SaleRecordDto InvoiceItem {
            get {
                return _invoiceItem;
            }
            set {
                _invoiceItem = value;
                // Resetting to 0% also zeroes the amount. The DisPer setter reads InvoiceItem, so
                // the field must be assigned first.
                DisPer = 0.0M;
                NotifyOfPropertyChange(() => InvoiceItem);
            }
        }

        public decimal DisPer {
            get {
                return _disPer;
            }
            set {
                _disPer = value;
                // Example: price 20, quantity 3 and 10% give 20*3*10/100 = 6.
                _disAmount = InvoiceItem.UnitPrice * InvoiceItem.Qty * _disPer / 100;
                NotifyOfPropertyChange(() => DisAmount);
                NotifyOfPropertyChange(() => DisPer);
                NotifyOfPropertyChange(() => DiscountDisplay);
            }
        }

        public decimal DisAmount {
            get {
                return _disAmount;
            }
            set {
                _disAmount = value;
                // Example: an amount of 5 on a total of 60 gives 5/60*100 = 8.333…, stored as
                // 8.33. The amount itself is not rounded. Decimal division throws when the line
                // total is zero.
                _disPer = Math.Round(_disAmount / (InvoiceItem.UnitPrice * InvoiceItem.Qty) * 100, 2);
                NotifyOfPropertyChange(() => DisAmount);
                NotifyOfPropertyChange(() => DisPer);
                NotifyOfPropertyChange(() => DiscountDisplay);
            }
        }

        public String DiscountDisplay {
            get {
                // With a total of 60 and an amount of 6, this shows 54 formatted as currency.
                return SchedulerResource.Label_Price_After_Disc + ": " + StrUtil.ToCurrency(InvoiceItem.UnitPrice * InvoiceItem.Qty - _disAmount);
            }
        }

        public void DoSave() {
            IsOK = true;
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e) {
            if (e.Key.Equals(Key.Escape)) {
                TryClose();
            }
            if (e.Key.Equals(Key.Return)) {
                DoSave();
            }
        }

    }
}
