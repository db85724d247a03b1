/*
 * Lists products and shows a detail text for the selected one, built from its description plus the
 * names and rates of the taxes it carries. Every selection change reloads the tax catalogue before
 * the detail and CanEdit notifications fire. DoCreate and DoEdit call PrepareData on a
 * ProductEditViewModel and then open it as a centred modal dialog. When the dialog reports Saved,
 * they call RefreshData, which reloads all products and reselects the saved one.
 */
namespace MySchedular.ViewModels {
    using Caliburn.Micro;
    using Dto;
    using MySchedular.Util;
    using System;
    using AppContext = MySchedular.Com.AppContext;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Windows;

    using AppResource;
    using AppEvent.Event;
    using AppEvent.Result;
    using AppEvent;
    using MySchedular.Com;

    [Export(typeof (ProductTabViewModel))]
    public class ProductTabViewModel : PropertyChangedBase {
        /// <summary>
        /// Stays null until a tax query succeeds, and keeps the last successful result if a later
        /// query fails.
        /// </summary>
        IList<TaxItemDto> _taxs = null;

        BindableCollection<MyProductDto> _prods;
        public BindableCollection<MyProductDto> Products {
            get { return this._prods; }
            set {
                this._prods = value;
                NotifyOfPropertyChange(() => Products);
            }
        }

        MyProductDto _selectedProd;
        public MyProductDto SelectedProduct {
            get { return _selectedProd; }
            set {
                WaitCursor.Show();
                _selectedProd = value;
                NotifyOfPropertyChange(() => SelectedProduct);

                IEventDispatcher runner =  (new EventDispatcher());
                TaxItemEventResult taxResult = (TaxItemEventResult)runner.Dispatch(new TaxItemEvent(TaxItemEvent.GetAll), null);
                if(taxResult.Success) {
                    _taxs = taxResult.TaxItems;
                }

                NotifyOfPropertyChange(() => ProductDetail);
                NotifyOfPropertyChange(() => CanEdit);
            }
        }

        public string ProductDetail {
            get {
                if (_selectedProd == null) {
                    return "";
                }
                List<string> descs = new List<string>();
                // If the tax load has never succeeded, _taxs is null here and no tax lines are added.
                foreach(var tax in _taxs ?? new List<TaxItemDto>()) {
                    if(_selectedProd != null && _selectedProd.HasTax(tax.Id)) {
                        // Each matching tax becomes its own line, so a description "Tea" with one
                        // matching tax named VAT at 5 gives "Tea\r\nVAT (5%)". With no matching
                        // taxes, the result is the description followed by a bare line break.
                        descs.Add(tax.Name + " (" + tax.TaxValue.ToString() + "%)");
                    }
                }
                return (this._selectedProd.Desc + "\r\n" + String.Join("\r\n", descs));
            }
        }

        public void DoCreate() {
            WaitCursor.Show();
            dynamic popOpt = new System.Dynamic.ExpandoObject();
            popOpt.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            ProductEditViewModel dlg = new ProductEditViewModel();
            dlg.PrepareData();

            // A blank product goes to the dialog. After a successful save, its Id as it stands
            // then is passed to RefreshData to select it.
            dlg.Product = new MyProductDto();
            dlg.IsCreating = true;
            AppContext.Instance.windowManager.ShowDialog(dlg, null, popOpt);
            if (dlg.Saved) {
                RefreshData(dlg.Product.Id);
            }
        }

        public void DoEdit() {
            if (SelectedProduct == null) {return;}
            WaitCursor.Show();
            dynamic popOpt = new System.Dynamic.ExpandoObject();
            popOpt.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            ProductEditViewModel dlg = new ProductEditViewModel();
            dlg.PrepareData();

            ProductEventResult TxnResult = (ProductEventResult)(new EventDispatcher()).Dispatch(new ProductEvent(ProductEvent.FindById) { ProductId = SelectedProduct.Id },null);
            dlg.Product = TxnResult.Product;
            AppContext.Instance.windowManager.ShowDialog(dlg, null, popOpt);
            if (dlg.Saved) {
                RefreshData(_selectedProd.Id);
            }
        }

        /// <summary>
        /// A null id falls back to the current selection's id. The matching product is reselected;
        /// if none matches, the first product is chosen, and an empty list clears the selection.
        /// For example, with products A, B, C and id "B", index 1 is selected, while an unknown id
        /// selects A.
        /// </summary>
        public void RefreshData(string id) {
            WaitCursor.Show();
            int newIndex = -1;

            var pId = id;
            if (pId == null && this._selectedProd != null) {
                pId = this._selectedProd.Id;
            }

            var prods = new BindableCollection<MyProductDto>();
            var result = (new EventDispatcher()).Dispatch(new ProductEvent(ProductEvent.FindAll), null) as ProductEventResult;
            foreach (var prod in result.Products) {
                prods.Add(prod);
            }

            for (int idx=0; idx<prods.Count;idx++) {
                if(prods[idx].Id.Equals(pId)) {
                    newIndex = idx;
                    break;
                }
            }

            if(newIndex < 0 && prods.Count>0) {
                newIndex = 0;
            }

            Products = prods;
            // Assigning SelectedProduct runs its setter, which reloads taxes and refreshes
            // ProductDetail and CanEdit.
            SelectedProduct = (newIndex>=0) ? prods[newIndex] : null;
        }

        public bool CanEdit {
            get { return (SelectedProduct != null); }
        }
    }
}
