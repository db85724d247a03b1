/*
 * Edits one product in a dialog. PrepareData loads the tax catalogue and parses the measure-type
 * definitions; assigning Product then builds the checkable tax list and picks the matching measure
 * type from that data, so PrepareData has to run before Product is set. DoSave writes the chosen
 * measure type and checked taxes back into the product and merges it through the event dispatcher,
 * setting Saved and closing only on success. Escape cancels, and Return saves unless the
 * Product_Info control has focus.
 */
namespace MySchedular.ViewModels {
    using Dto;
    using MySchedular.Util;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows.Input;
    using AppResource;
    using AppEvent.Event;
    using AppEvent.Result;
    using AppEvent;
    using MySchedular.Com;

    [Export(typeof (ProductEditViewModel))]
    public class ProductEditViewModel : Caliburn.Micro.Screen {
        private string _displayName = SchedulerResource.DisplayName_ProductEdit;
        public override string DisplayName {
            get { return _displayName; }
            set { _displayName = value; }
        }

        private MyProductDto _product;
        public MyProductDto Product {
            get { return _product; }
            set {
                _product = value;
                NotifyOfPropertyChange(() => Product);

                // The checkbox list is rebuilt from _taxList on every assignment, so each product
                // starts from its own tax set; with no tax list loaded it stays empty.
                _taxs = new List<CheckableListBoxItem>();
                foreach(TaxItemDto tax in _taxList ?? new List<TaxItemDto>()) {
                    _taxs.Add(new CheckableListBoxItem() {
                        Id = tax.Id,
                        Display = tax.Name+" "+tax.ValueLabel,
                        IsChecked = _product.HasTax(tax.Id)
                    });
                }

                // A measure type is selected only when both its id and display text match the
                // product's. Otherwise the previous selection, which is the first item after
                // PrepareData, stays in place.
                foreach(var item in _measureTypes) {
                    if (item.Id.Equals(_product.MeasureType) && item.Display.Equals(_product.MeasureTypeDisplay)) {
                        this.SelectedMeasureType = item;
                        break;
                    }
                }
                NotifyOfPropertyChange(() => Taxs);
            }
        }

        /// <summary>
        /// Zero or negative quantities are coerced to 1 in both directions, and the getter also
        /// writes that 1 back into the product. For example, a stored 0 reads as 1 and leaves
        /// MeasureQuantity = 1 on the product. With no product, the getter reports 1 without
        /// storing anything.
        /// </summary>
        public int MeasureQuantity {
            get {
                if (_product == null) {
                    return 1;
                }
                if (_product.MeasureQuantity <= 0) {
                    _product.MeasureQuantity = 1;
                }
                return _product.MeasureQuantity;
            }
            set {
                _product.MeasureQuantity = (value <= 0) ? 1 : value;
                NotifyOfPropertyChange(() => MeasureQuantity);
            }
        }

        /// <summary>
        /// IsCreating is set by the caller for new products. Saved becomes true only after a
        /// successful merge, and callers read it after the dialog closes to decide whether to
        /// reload.
        /// </summary>
        public bool IsCreating = false;
        public bool Saved = false;

        IList<TaxItemDto> _taxList;
        IList<ComboBoxListItem> _measureTypes;
        public IList<ComboBoxListItem> MeasureTypes {
            get { return _measureTypes; }
            set {
                _measureTypes = value;
                NotifyOfPropertyChange(() => MeasureTypes);
            }
        }

        ComboBoxListItem _selectedMeasureType;
        public ComboBoxListItem SelectedMeasureType {
            get { return this._selectedMeasureType; }
            set {
                this._selectedMeasureType = value;
                NotifyOfPropertyChange(() => SelectedMeasureType);
            }
        }

        public void PrepareData() {
            IEventDispatcher runner =  (new EventDispatcher());

            // If the tax query fails, _taxList stays null; this leaves the checkbox list empty and
            // keeps DoSave from overwriting the product's taxes.
            TaxItemEventResult taxResult = (TaxItemEventResult)runner.Dispatch(new TaxItemEvent(TaxItemEvent.GetAll), null);
            if(taxResult.Success) {
                this._taxList = taxResult.TaxItems;
            }

            List<ComboBoxListItem> measureTypes = new List<ComboBoxListItem>();
            // Each comma-separated entry is split on '=' into an id and display text, so an entry
            // of the form id=text yields Id id and Display text. The first item becomes the
            // default selection.
            foreach(string line in SchedulerResource.MeasureType_Def.Split(',')) {
                measureTypes.Add(new ComboBoxListItem() {
                    Id = line.Split('=')[0],
                    Display = line.Split('=')[1]
                });
            }
            this.MeasureTypes = measureTypes;
            this.SelectedMeasureType = _measureTypes[0];
        }

        IList<CheckableListBoxItem> _taxs;
        public IList<CheckableListBoxItem> Taxs {
            get { return (_taxs); }
            set {
                _taxs = value;
                NotifyOfPropertyChange(() => Taxs);
            }
        }

        public void DoSave() {
            WaitCursor.Show();

            List<string> newTaxs = new List<string>();

            // Reads the checkbox items built by the Product setter, so a product must have been
            // assigned before saving.
            foreach(CheckableListBoxItem tax in this._taxs) {
                if (tax.IsChecked) {
                    newTaxs.Add(tax.Id);
                }
            }

            this._product.MeasureType = SelectedMeasureType.Id;
            this._product.MeasureTypeDisplay = SelectedMeasureType.Display;
            // Checked tax ids are stored as one comma-joined string, for example ids 3 and 7
            // become "3,7"; with none checked the string is empty. If the tax list failed to load,
            // the stored taxes are left unchanged.
            if (_taxList != null)
                this._product.Taxs = String.Join(",", newTaxs);

            ProductEvent evt = new ProductEvent(ProductEvent.Merge) {
                product = _product
            };
            EventResult result = new EventDispatcher().Dispatch(evt, null);
            // A failed merge is shown and the dialog stays open.
            if (!result.Success) {
                PopUpUtil.Error(result.Msg);
                return;
            }
            this.Saved = true;
            base.TryClose();
        }

        public void DoCancel() {
            base.TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e) {
            if (e.Key.Equals(System.Windows.Input.Key.Escape)) {
                DoCancel();
            }
            if (e.Key.Equals(System.Windows.Input.Key.Return)) {
                // Return pressed while Product_Info has focus is left to that field and does not
                // trigger a save.
                if (((Views.ProductEditView)this.GetView()).Product_Info.IsFocused != true) {
                    DoSave();
                }
            }
        }
    }
}
