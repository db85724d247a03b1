/*
 * Backs a dialog for editing an ItemConvertorDto, a rule that converts one product or service into
 * another by a Convt factor. PrepareData fills the in-store type list and builds two parallel pick
 * lists from products and services fetched through dispatched events, defaulting each selection to
 * its first entry. Assigning Item then copies its Convt and re-selects the matching entries by id,
 * so PrepareData must run first: the Item setter walks InStoreTypes, Prods and ToProds. DoSave
 * writes the selections back into Item, requires a source selection, dispatches a create-or-update
 * event, and on success sets isSaved and closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Common;
using Dto;
using MySchedular.Util;
using MySchedular.Views;

namespace MySchedular.ViewModels
{
    [Export(typeof(ItemConvertorEditViewModel))]
    public class ItemConvertorEditViewModel : ManagedViewModel<ItemConvertorEditView>
    {
        /// <summary>
        /// Becomes true only after a successful DoSave, so a caller can tell a save from a plain
        /// close once the dialog is gone.
        /// </summary>
        public bool isSaved = false;

        public bool isCreating = true;

        private string _displayName = "新建/编辑商品转换规则";
        
        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        
        /// <summary>
        /// Left empty because every bound property raises its own change notification.
        /// </summary>
        protected override void RefreshView()
        { 
        }

        private List<ComboBoxListItem> _prods;
        private ComboBoxListItem _selectedProd;

        private decimal _convt;
        
        private List<ComboBoxListItem> _toProds;
        private ComboBoxListItem _selectedToProd;

        private ItemConvertorDto _item;
        private List<ComboBoxListItem> _inStoreTypes;
        private ComboBoxListItem _selectedInStoreType;

        /// <summary>
        /// Must be called before Item is assigned. Both lookups are dispatched before either result
        /// is checked.
        /// </summary>
        public void PrepareData()
        {
            //add items
            var items = new List<ComboBoxListItem>();

            // Only one in-store type is offered, and it is selected below, so IsToProdsEnabled
            // starts out true.
            items.Add(new ComboBoxListItem()
            {
                Id = InStoreType.InStoreItem.ToString(),
                Display = SchedulerResource.Msg_InStoreItem
            });


            InStoreTypes = items;
            SelectedInStoreType = items[0];

            ProductEventResult r0 = (ProductEventResult)new EventDispatcher().Dispatch(new ProductEvent(ProductEvent.FindProdAndService));

            MyServEventResult r = (MyServEventResult)(new EventDispatcher()).Dispatch(new MyServEvent(MyServEvent.FindAvailByVender)
            {
                VenderId = CurrentUser.VenderId
            });
            // A failed lookup shows an error but does not stop the method. The lists below are
            // built only when the product lookup succeeded.
            if (!r0.Success || !r.Success)
            {
                PopUpUtil.Error("读取服务错误");
            }

            // Master services come before the vendor's other services, and null collections are
            // skipped rather than iterated.
            var ss = new List<ServiceDto>();
            if (r.MasterServices != null) { 
                foreach (var s in r.MasterServices) {
                    ss.Add(s);
                }
            }
            if (r.Services != null) { 
                foreach (var s in r.Services) {
                    ss.Add(s);
                }
            }

            if (r0.Success) { 
                //add product list
                var ps = new List<ComboBoxListItem>();
                // Source and target lists hold separate item objects with the same contents. For
                // example, 2 products and 3 services give five entries in each list: the products
                // first, then the services.
                var tps = new List<ComboBoxListItem>();
                foreach (var prod in r0.Products) { 
                    ps.Add(new ComboBoxListItem(){
                        Id = prod.Id,
                        Display = "[商品]" + prod.NameCodePrice,
                        Flag = "Product"
                    });
                    tps.Add(new ComboBoxListItem(){
                        Id = prod.Id,
                        Display = "[商品]" + prod.NameCodePrice,
                        Flag = "Product"
                    });
                }
                
                foreach (var s in ss) {
                    ps.Add(new ComboBoxListItem(){
                        Id = s.Id,
                        Display = "[服务]" + s.NameCodePrice,
                        Flag = "Service"
                    });
                    tps.Add(new ComboBoxListItem(){
                        Id = s.Id,
                        Display = "[服务]" + s.NameCodePrice,
                        Flag = "Service"
                    });
                }

                // An empty list leaves the existing selection unchanged, which may be null. DoSave
                // later rejects a null source.
                Prods = ps;
                if (ps.Count > 0)
                {
                    SelectedProd = ps[0];
                }

                ToProds = tps;
                if (tps.Count > 0) { 
                    SelectedToProd = tps[0];
                }
            }
        }
        #region  Bind Properties

        public List<ComboBoxListItem> Prods
        {
            get { return _prods;}
            set
            {
                _prods = value;
                this.NotifyOfPropertyChange(() => Prods);
            }
        }

        public ComboBoxListItem SelectedProd
        {
            get
            { 
                return _selectedProd;
            }
            set
            {
                _selectedProd = value;
                this.NotifyOfPropertyChange(() => SelectedProd);
            }
        }

        public decimal Convt
        {
            get
            {
                return _convt;
            }
            set
            {
                _convt = value;
                this.NotifyOfPropertyChange(() => Convt);
            }
        }

        public List<ComboBoxListItem> ToProds
        {
            get { return _toProds; }
            set
            {
                _toProds = value;
                this.NotifyOfPropertyChange(() => ToProds);
            }
        }
        
        public ComboBoxListItem SelectedToProd
        {
            get
            {
                return _selectedToProd;
            }
            set
            {
                _selectedToProd = value;
                this.NotifyOfPropertyChange(() => SelectedToProd);
            }
        }

        public ItemConvertorDto Item
        {
            get
            {
                return _item;
            }
            set
            {
                _item = value;
                // Sets the backing field directly, so no Convt change notification is raised here.
                _convt = value.Convt;
                this.NotifyOfPropertyChange(() => Item);
                // Matches on the string form of ConvertType. If nothing matches, the previous
                // selection stays.
                foreach (ComboBoxListItem t in _inStoreTypes)
                {
                    if (t.Id.Equals(Item.ConvertType.ToString()))
                    {
                        SelectedInStoreType = t;
                        break;
                    }
                }

                // Only Id is compared, not Flag. If a product and a service share an id, the
                // product wins because products are listed first.
                foreach (ComboBoxListItem item in Prods) { 
                    if (item.Id.Equals(_item.ProdId)) { 
                        SelectedProd = item;
                        break;
                    }
                }
                // Ref holds the target id, mirroring how DoSave fills it from SelectedToProd.
                foreach (ComboBoxListItem item in ToProds) { 
                    if (item.Id.Equals(_item.Ref)) {
                        SelectedToProd = item;
                        break;
                    }
                }
            }
        }

        public List<ComboBoxListItem> InStoreTypes
        {
            get
            {
                return _inStoreTypes;
            } 
            set
            {
                _inStoreTypes = value;
                this.NotifyOfPropertyChange(() => InStoreTypes);
            }
        }

        public ComboBoxListItem SelectedInStoreType
        {
            get
            {
                return _selectedInStoreType;
            }
            set
            {
                _selectedInStoreType = value;
                this.NotifyOfPropertyChange(() => SelectedInStoreType);
                // IsToProdsEnabled is computed from this selection, so the view must be told to
                // re-read it here.
                this.NotifyOfPropertyChange(() => IsToProdsEnabled);
            }
        }

        /// <summary>
        /// Returns false when nothing is selected. Otherwise it is true only when the selected Id
        /// equals the InStoreItem name.
        /// </summary>
        public bool IsToProdsEnabled
        {
            get
            {
                if (SelectedInStoreType != null)
                {
                    return InStoreType.InStoreItem.ToString().Equals(SelectedInStoreType.Id);
                }
                return false;
            }
        }


        #endregion

        /// <summary>
        /// The selections are copied into Item before validation, so a rejected save still leaves
        /// Item modified. Action is always set to ConvertItem.
        /// </summary>
        public void DoSave()
        {
            Item.ProdId = SelectedProd == null ? null : SelectedProd.Id;
            Item.Ref = SelectedToProd == null ? null : SelectedToProd.Id;
            Item.Action = ItemConvertAction.ConvertItem;
            Item.Convt = Convt;
            //判定
            if (Item.ProdId == null) {
                // Only the source is required. A null target goes into Ref as is.
                PopUpUtil.Error("请选择需要转换的商品");
                return;
            }
            
            WaitCursor.Show();
            ItemConvertorEventResult r = (ItemConvertorEventResult)(new EventDispatcher())
                    .Dispatch(new ItemConvertorEvent(ItemConvertorEvent.CreateOrUpdate)
                    {
                        Dto = Item
                    });
            // On failure the server message is shown, the dialog stays open, and isSaved stays
            // false.
            if (!r.Success)
            {
                PopUpUtil.Error(r.Msg);
                return;
            }
            
            PopUpUtil.Info(AppResource.SchedulerResource.Msg_C_Saved);
            isSaved = true;
            TryClose();
        }

        public void DoClose()
        {
            // Closes without touching Item or isSaved.
            TryClose();
        }

        public void Prepare()
        {
            
        }


    }
}
