/*
 * Backs an edit window for one inventory transaction record. PrepareData loads the provider and
 * warehouse name lists through an EventDispatcher. Assigning JinTuiHuo copies its item list into
 * the bindable Items collection and raises change notices for every property derived from the
 * record. Adding, editing or removing an item either opens a JinTuiHuoItemEditViewModel dialog or
 * acts on SelectedItem, then mirrors the change into both Items and JinTuiHuo.Items and recomputes
 * the total with UpdateTotal. DoSave dispatches the whole record for create-or-update and closes
 * the window only on success. JinTuiHuo must be set before the view reads SelectedProvider,
 * SelectedWarehouse or JinTuiHuoDiscount, because those getters dereference it without a null
 * check.
 */
using AppEvent.Event;
using AppEvent.Result;
using Caliburn.Micro;
using Common.Util;
using Dto;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using MySchedular.Util;
using MySchedular.Views;
using Master = MySchedular.Com;

namespace MySchedular.ViewModels {
    /// <summary>
    /// Exported through MEF under its own concrete type, so importers request
    /// JinTuiHuoEditViewModel itself rather than a base type.
    /// </summary>
    [Export(typeof(JinTuiHuoEditViewModel))]
    public class JinTuiHuoEditViewModel : ManagedViewModel<JinTuiHuoEditView> {
        /// <summary>
        /// Chooses which suffix DisplayName appends; it defaults to true, so a fresh instance shows
        /// the create title until a caller clears it.
        /// </summary>
        public bool isCreating = true;

        private string _displayName = "进货退货单 -> ";

        /// <summary>
        /// The getter appends a create or modify suffix to _displayName, while the setter replaces
        /// only that prefix, so the suffix still follows isCreating after a set.
        /// </summary>
        public override string DisplayName {
            get {
                if (this.isCreating)
                    return _displayName + "新建";
                else
                    return _displayName + "修改";
            }
            set {
                _displayName = value;
            }
        }

        /// <summary>
        /// Left empty because the view's data arrives through PrepareData and the JinTuiHuo setter,
        /// not through a refresh.
        /// </summary>
        protected override void RefreshView() {
        }

        /// <summary>
        /// Set only by DoSave after a successful dispatch, so a caller can tell after the window
        /// closes whether the record reached the backend.
        /// </summary>
        public bool isSaved;

        private IList<string> _providers;

        private IList<string> _warehouses;

        private InventoryTransactionDto _jinTuiHuo;

        private BindableCollection<InventoryTransactionItemDto> _items;

        private InventoryTransactionItemDto _selectedItem;

        /// <summary>
        /// On a failed dispatch this returns silently and keeps the previous lists, which stay null
        /// if they were never loaded.
        /// </summary>
        public void PrepareData() {
            EventDispatcher dispatcher = new EventDispatcher();
            InventoryEvent sysBgsEvent = new InventoryEvent(InventoryEvent.FindProvidersAndWarehouses);
            InventoryEventResult result = dispatcher.Dispatch<InventoryEvent, InventoryEventResult>(sysBgsEvent);
            if (!result.Success) {
                return;
            }

            this.Providers = result.Providers;
            this.Warehouses = result.Warehouses;
        }

        public IList<string> Providers {
            get {
                return _providers;
            }
            set {
                _providers = value;
                NotifyOfPropertyChange(() => Providers);
            }
        }

        /// <summary>
        /// Reads and writes straight through to the record, so the chosen provider is stored on the
        /// transaction rather than in this view model.
        /// </summary>
        public string SelectedProvider {
            get { return JinTuiHuo.Provider; }
            set {
                JinTuiHuo.Provider = value;
                NotifyOfPropertyChange(() => SelectedProvider);
            }
        }

        public IList<string> Warehouses {
            get {
                return _warehouses;
            }
            set {
                _warehouses = value;
                NotifyOfPropertyChange(() => Warehouses);
            }
        }

        public string SelectedWarehouse {
            get { return JinTuiHuo.Warehouse; }
            set {
                JinTuiHuo.Warehouse = value;
                NotifyOfPropertyChange(() => SelectedWarehouse);
            }
        }

        public InventoryTransactionDto JinTuiHuo {
            get {
                return _jinTuiHuo;
            }
            // Items is rebuilt as a new collection rather than cleared, and afterwards it holds
            // the same item objects as JinTuiHuo.Items. The notices below cover every property
            // computed from the record, because none of them raises its own notice when the record
            // changes.
            set {
                _jinTuiHuo = value;
                this.Items = new BindableCollection<InventoryTransactionItemDto>();
                if (JinTuiHuo.Items != null) {
                    foreach (InventoryTransactionItemDto item in JinTuiHuo.Items) {
                        Items.Add(item);
                    }
                }
                NotifyOfPropertyChange(() => JinTuiHuo);
                NotifyOfPropertyChange(() => ItemStatus);
                NotifyOfPropertyChange(() => ItemTitle);
                NotifyOfPropertyChange(() => JinTuiHuoDiscount);
                NotifyOfPropertyChange(() => MoneyInfo);
                NotifyOfPropertyChange(() => OtherInfo);
                NotifyOfPropertyChange(() => ItemReadOnly);
                NotifyOfPropertyChange(() => ItemEditable);
                NotifyOfPropertyChange(() => JinTuiHuoDate);
            }
        }

        /// <summary>
        /// With no record the getter falls back to DateTime.Now, and the setter discards the value
        /// but still raises the notice.
        /// </summary>
        public DateTime JinTuiHuoDate {
            get { return JinTuiHuo != null ? JinTuiHuo.OriDate : DateTime.Now; }
            set {
                if (JinTuiHuo != null)
                    JinTuiHuo.OriDate = value;
                NotifyOfPropertyChange(() => JinTuiHuoDate);
            }
        }

        /// <summary>
        /// IsVoid is tested before IsMerged, so a record flagged both ways shows the void label.
        /// </summary>
        public string ItemStatus {
            get {
                if (JinTuiHuo == null) return "";
                if (this._jinTuiHuo.IsVoid) { return "作废"; }
                if (this._jinTuiHuo.IsMerged) { return "已登帐"; }
                return "待登帐";
            }
        }

        public string ItemTitle {
            get {
                if (JinTuiHuo == null) return "";
                // The title suffix depends only on IsReceive: false gives the first branch and
                // true the second.
                if (!_jinTuiHuo.IsReceive) { return "进货退货单" + " -> " + "退货"; }
                return "进货退货单" + " -> " + "进货";
            }
        }

        /// <summary>
        /// The label prefix follows IsReceive, and the amount is Total formatted by
        /// StrUtil.ToCurrency. Total changes here only through the UpdateTotal calls in the
        /// discount setter and the item methods.
        /// </summary>
        public string MoneyInfo {
            get {
                if (this._jinTuiHuo == null)
                    return "";
                if (this.JinTuiHuo.IsReceive)
                    return "应付款： " + StrUtil.ToCurrency(JinTuiHuo.Total);
                return "应收款： " + StrUtil.ToCurrency(JinTuiHuo.Total);
            }
        }

        /// <summary>
        /// The date part is left out when CreatedAt has no value, so a record without a creation
        /// date shows only its RecordNo.
        /// </summary>
        public string OtherInfo {
            get {
                if (this._jinTuiHuo == null)
                    return "";
                if (!this._jinTuiHuo.CreatedAt.HasValue)
                    return " 单号：" + _jinTuiHuo.RecordNo;
                return "日期：" + this._jinTuiHuo.CreatedAt.Value.ToShortDateString() + " 单号：" + _jinTuiHuo.RecordNo;
            }
        }

        public BindableCollection<InventoryTransactionItemDto> Items {
            get {
                return _items;
            }
            set {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        public InventoryTransactionItemDto SelectedItem {
            get {
                return _selectedItem;
            }
            set {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
            }
        }

        /// <summary>
        /// The entered value is stored after passing through AppUtil.decimalToCurrency, so the
        /// getter returns that processed value. UpdateTotal then runs so that MoneyInfo reflects
        /// the new discount.
        /// </summary>
        public decimal JinTuiHuoDiscount {
            get { return JinTuiHuo.Discount; }
            set {
                JinTuiHuo.Discount = AppUtil.decimalToCurrency(value);
                JinTuiHuo.UpdateTotal();
                NotifyOfPropertyChange(() => JinTuiHuoDiscount);
                NotifyOfPropertyChange(() => MoneyInfo);
            }
        }

        /// <summary>
        /// Adding is not blocked for merged or void records here; the view relies on ItemReadOnly
        /// and ItemEditable for that. The dialog gets a blank item and the record's IsReceive flag,
        /// and only a saved item is appended to both lists.
        /// </summary>
        public void DoAddItem() {
            WaitCursor.Show();

            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            JinTuiHuoItemEditViewModel itemEditViewModel = new JinTuiHuoItemEditViewModel();
            itemEditViewModel.PrepareData();
            itemEditViewModel.Item = new InventoryTransactionItemDto();
            itemEditViewModel.IsReceving = JinTuiHuo.IsReceive;

            Master.AppContext.Instance.windowManager.ShowDialog(itemEditViewModel, null, settings);
            if (itemEditViewModel.Saved) {
                Items.Add(itemEditViewModel.Item);
                // The record's list may be null on a new transaction, so it is created on first
                // use.
                if (JinTuiHuo.Items == null) {
                    JinTuiHuo.Items = new List<InventoryTransactionItemDto>();
                }
                JinTuiHuo.Items.Add(itemEditViewModel.Item);
                JinTuiHuo.UpdateTotal();
                NotifyOfPropertyChange(() => MoneyInfo);
            }
        }

        /// <summary>
        /// Merged or void records and an empty selection leave the dialog unopened.
        /// </summary>
        public void DoEditItem() {
            if (JinTuiHuo.IsMerged || this.JinTuiHuo.IsVoid)
                return;
            if (SelectedItem == null)
                return;
            WaitCursor.Show();
            dynamic settings = new System.Dynamic.ExpandoObject();
            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
            JinTuiHuoItemEditViewModel itemEditViewModel = new JinTuiHuoItemEditViewModel();
            itemEditViewModel.PrepareData();
            // The original reference is kept because JinTuiHuo.Items is searched by reference
            // below, while Items is searched by Id.
            InventoryTransactionItemDto originalItem = this.SelectedItem;
            itemEditViewModel.Item = originalItem.TranslateTo<InventoryTransactionItemDto>();
            Master.AppContext.Instance.windowManager.ShowDialog(itemEditViewModel, null, settings);

            if (itemEditViewModel.Saved) {
                // The loop breaks right after the indexer assignment, since continuing to
                // enumerate a modified collection would throw.
                foreach (InventoryTransactionItemDto item in this.Items) {
                    if (item.Id.Equals(itemEditViewModel.Item.Id)) {
                        this.Items[Items.IndexOf(item)] = itemEditViewModel.Item;
                        break;
                    }
                }
                if (JinTuiHuo.Items != null) {
                    int index = JinTuiHuo.Items.IndexOf(originalItem);
                    if (index >= 0) {
                        JinTuiHuo.Items[index] = itemEditViewModel.Item;
                    }
                }
                // The edited object is reselected because the previously selected reference is no
                // longer in Items.
                this.SelectedItem = itemEditViewModel.Item;
                JinTuiHuo.UpdateTotal();
                NotifyOfPropertyChange(() => MoneyInfo);
            }
        }

        public void DoRemoveItem() {
            if (SelectedItem == null)
                return;
            InventoryTransactionItemDto removedItem = this.SelectedItem;
            // i counts the items passed before the match. For example, with A, B, C and B
            // selected, i is 1 and C becomes selected after removal. If C is selected instead, i
            // is 2, which equals the new count of 2, so it clamps to 1 and B is selected.
            int i = 0;
            foreach (InventoryTransactionItemDto item in this._items) {
                if (this.SelectedItem.Id.Equals(item.Id)) {
                    this._items.Remove(item);
                    break;
                }
                i++;
            }

            // Clamping also covers the last-item case: removing the only item gives i = 0 against
            // a count of 0, so i becomes -1 and the selection is cleared.
            if (i >= this._items.Count) {
                i = this._items.Count - 1;
            }
            if (i >= 0) {
                this.SelectedItem = this._items[i];
            }
            else {
                this.SelectedItem = null;
            }
            // The loop runs backwards so RemoveAt does not shift indexes that have not been
            // visited yet, and it removes every entry with the removed Id, not just the first.
            if (JinTuiHuo.Items != null) {
                for (int j = JinTuiHuo.Items.Count - 1; j >= 0; j--) {
                    if (JinTuiHuo.Items[j].Id.Equals(removedItem.Id)) {
                        JinTuiHuo.Items.RemoveAt(j);
                    }
                }
            }
            JinTuiHuo.UpdateTotal();
            NotifyOfPropertyChange(() => MoneyInfo);
        }

        /// <summary>
        /// Read-only when there is no record or the record is merged or void; ItemEditable is its
        /// exact negation for bindings that need the positive form.
        /// </summary>
        public bool ItemReadOnly {
            get { return JinTuiHuo == null || JinTuiHuo.IsMerged || JinTuiHuo.IsVoid; }
        }

        public bool ItemEditable {
            get { return !ItemReadOnly; }

        }

        /// <summary>
        /// Sends the whole record, items included, in a single event. On failure the message is
        /// shown and the window stays open with isSaved unchanged.
        /// </summary>
        public void DoSave() {
            WaitCursor.Show();

            EventDispatcher dispatcher = new EventDispatcher();
            InventoryEvent sysBgsEvent = new InventoryEvent(InventoryEvent.CreateOrUpdateTransaction);
            sysBgsEvent.dto = JinTuiHuo;
            InventoryEventResult result = dispatcher.Dispatch<InventoryEvent, InventoryEventResult>(sysBgsEvent);
            if (!result.Success) {
                PopUpUtil.Error(result.Msg);
                return;
            }
            this.isSaved = true;
            TryClose();
        }


        /// <summary>
        /// Closes without touching isSaved, so a caller sees false unless an earlier DoSave
        /// succeeded.
        /// </summary>
        public void DoClose() {
            TryClose();
        }
    }
}
