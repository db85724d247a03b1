/*
 * Backs a dialog that edits one inventory transaction line item, titled for a receipt when
 * IsReceving is true and for a return otherwise. PrepareData loads every product through an
 * EventDispatcher FindAll event. Assigning Item then picks the matching entry from Products, so
 * PrepareData should run first. The numeric setters round the typed value with
 * AppUtil.decimalToCurrency, write it into Item and raise change notifications so bound fields
 * re-read Item. DoSave needs a selected product, copies its id, name and code into Item, sets
 * Saved and closes; the caller reads Saved after the dialog returns.
 */
using AppEvent.Event;
using AppEvent.Result;
using Caliburn.Micro;
using Common.Util;
using Dto;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(JinTuiHuoItemEditViewModel))]
    public class JinTuiHuoItemEditViewModel : ManagedViewModel<JinTuiHuoItemEditView>
    {
        /// <summary>
        /// 进退货类型
        /// </summary>
        public bool IsReceving = true;

        private string _displayName = "";
        /// <summary>
        /// The title depends only on IsReceving; the getter never reads _displayName.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                if (IsReceving)
                {
                    return "添加/编辑进货单项目";
                }
                return "添加/编辑退货单项目";
            }

            set { _displayName = value; }
        }

        public bool IsCreating = false;
        /// <summary>
        /// Set to true only in DoSave, so it stays false after DoCancel or a window close.
        /// </summary>
        public bool Saved = false;

        private InventoryTransactionItemDto _item;

        protected override void RefreshView() { }

        public InventoryTransactionItemDto Item
        {
            get
            {
                return _item;
            }
            set
            {
                this._item = value;
                NotifyOfPropertyChange(() => Item);
                // The match compares each product Id with Equals. If Products is not loaded yet,
                // or no Id matches, SelectedProduct keeps whatever value it already had.
                if (Item.ProdId != null && Products != null)
                {
                    foreach (MyProductDto dto in Products)
                    {
                        if (dto.Id.Equals(Item.ProdId))
                        {
                            SelectedProduct = dto;
                            break;
                        }
                    }
                }
                RefreshFields();
            }
        }

        public decimal ItemUnitPrice
        {
            get
            {
                return Item.UnitPrice;
            }
            set
            {
                // Each editable value follows the same pattern: round with decimalToCurrency,
                // store on Item, then notify the bound fields.
                Item.UnitPrice = AppUtil.decimalToCurrency(value);
                RefreshFields();
            }
        }

        public decimal ItemDiscount
        {
            get
            {
                return Item.Discount;
            }
            set
            {
                Item.Discount = AppUtil.decimalToCurrency(value);
                RefreshFields();
            }
        }

        public decimal ItemAfterDiscount
        {
            get
            {
                return Item.AfterDiscount;
            }
        }

        public decimal ItemTaxRate
        {
            get
            {
                return Item.TaxRate;
            }
            set
            {
                Item.TaxRate = AppUtil.decimalToCurrency(value);
                RefreshFields();
            }
        }

        public decimal ItemTax
        {
            get
            {
                return Item.Tax;
            }
        }

        public decimal ItemAfterTax
        {
            get
            {
                return Item.AfterTax;
            }
        }

        public decimal ItemAmount
        {
            get
            {
                return Item.Quantity;
            }
            set
            {
                // This maps to Item.Quantity. ItemAmount is not among the names RefreshFields
                // raises.
                Item.Quantity = AppUtil.decimalToCurrency(value);
                RefreshFields();
            }
        }

        /// <summary>
        /// Raises change notifications for the displayed item values, including the read-only
        /// after-discount, tax and after-tax values, so bindings fetch them from Item again.
        /// </summary>
        private void RefreshFields()
        {
            NotifyOfPropertyChange(() => ItemUnitPrice);
            NotifyOfPropertyChange(() => ItemDesc);
            NotifyOfPropertyChange(() => ItemDiscount);
            NotifyOfPropertyChange(() => ItemAfterDiscount);
            NotifyOfPropertyChange(() => ItemTaxRate);
            NotifyOfPropertyChange(() => ItemTax);
            NotifyOfPropertyChange(() => ItemAfterTax);
        }

        private IList<MyProductDto> _products;
        public IList<MyProductDto> Products
        {
            get
            {
                return _products;
            }
            set
            {
                this._products = value;
                NotifyOfPropertyChange(() => Products);
            }
        }

        private MyProductDto _selectedProduct;

        public MyProductDto SelectedProduct
        {
            get
            {
                return _selectedProduct;
            }
            set
            {
                _selectedProduct = value;
                NotifyOfPropertyChange(() => SelectedProduct);
                NotifyOfPropertyChange(() => ProdInfo);
                // Choosing a product copies its name, code and measure-type display into the item
                // at once, but ProdId is written only in DoSave. After DoCancel the item can
                // therefore show the newly chosen product's name while keeping its earlier ProdId.
                if (_item != null && SelectedProduct != null)
                {
                    _item.ProdName = SelectedProduct.Name;
                    _item.ProdCode = SelectedProduct.Code;
                    _item.Unit = SelectedProduct.MeasureTypeDisplay;
                }
                NotifyOfPropertyChange(() => ItemDesc);
            }
        }

        /// <summary>
        /// Opens a product editor as a centered modal dialog. Only when that editor reports Saved
        /// is the list reloaded, and the new product becomes the selection.
        /// </summary>
        public void AddProd()
        {
            WaitCursor.Show();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            ProductEditViewModel productEditViewModel = new ProductEditViewModel();
            productEditViewModel.PrepareData();
            productEditViewModel.Product = new MyProductDto();
            productEditViewModel.IsCreating = true;
            (AppContext.Instance.windowManager).ShowDialog(productEditViewModel, null, settings);
            if (productEditViewModel.Saved)
            {
                RefreshProducts(productEditViewModel.Product.Id);
            }
        }
        /// <summary>
        /// Reloads all products and reselects one by Id. A null id falls back to the current
        /// selection. Example: id is null, the current product has Id "A", and the reloaded list
        /// holds "A" at index 2, so selectedIndex is 2 and the selection becomes that fresh object.
        /// If "A" is gone, the selection becomes null.
        /// </summary>
        public void RefreshProducts(string id)
        {
            WaitCursor.Show();
            int selectedIndex = -1;
            string lastId = id;
            if (lastId == null && _selectedProduct != null)
            {
                lastId = _selectedProduct.Id;
            }
            List<MyProductDto> newList = new List<MyProductDto>();
            ProductEventResult productResult = (ProductEventResult)
              new EventDispatcher().Dispatch(
                new ProductEvent(ProductEvent.FindAll), null);
            foreach(MyProductDto dto in productResult.Products) {
                newList.Add(dto);
            }
            if (lastId != null)
            {
                for (int i = 0; i < newList.Count; i++)
                {
                    if (newList[i].Id.Equals(lastId))
                    {
                        selectedIndex = i;
                        break;
                    }
                }
            }

            // Products is assigned before SelectedProduct, so the selected object comes from the
            // list the view is bound to.
            Products = newList;
            SelectedProduct = selectedIndex >=0 ? newList[selectedIndex] : null;
        }


        public string ProdInfo
        {
            get {
                // With no selection the description shown is an empty string.
                if (_selectedProduct != null) { 
                    return _selectedProduct.Desc;
                }
                return "";
            }
        }

        public string ItemDesc
        {
            get
            {
                return Item.Desc;
            }
        }

        public void PrepareData()
        {
            // Passing null keeps any existing selection, through the fallback in RefreshProducts.
            RefreshProducts(null);
        }

        public void DoSave()
        {
            // Without a selected product the dialog stays open and shows an error, and Saved
            // remains false.
            if (SelectedProduct == null)
            {
                PopUpUtil.Error("请选择对应的商品");
                return;
            }
            Saved = true;
            if (_selectedProduct != null)
            {
                Item.ProdId = _selectedProduct.Id;
                Item.ProdName = _selectedProduct.Name;
                Item.ProdCode = _selectedProduct.Code;
            }
            TryClose();
        }

        public void DoCancel()
        {
            TryClose();
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Escape cancels and Enter saves. A single key can match only one of these checks.
            if (e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }
            if (e.Key.Equals(Key.Enter))
            {
                DoSave();
            }
        }
    }
}
