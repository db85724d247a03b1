/*
 * Builds a batch of pre-purchased in-store items for one client from the vendor's available
 * services and submits them in a single event. PrepareData, called directly or through Reset,
 * creates the Services list and an empty InStoreItems collection, and AddToItems and
 * RemoveFromItems depend on that collection. The client comes either from the ShipTo of an invoice
 * found by LoadInvoice or from the patient search dialog in SelectClient. DoSubmit stamps every
 * item with the client and optional invoice ids, and only a successful submit clears IsCancelled
 * before closing.
 */
namespace MySchedular.ViewModels
{
	using System.Dynamic;
	using System.Collections.Generic;
	using System.ComponentModel.Composition;
	using System.Linq.Expressions;
	using System.Windows;
	using System.Windows.Input;
	using Caliburn.Micro;
	using Dto;
	using AppEvent.Event;
	using AppEvent.Result;
	using Com;
	using Util;

	[Export(typeof(InStoreItemSubmitViewModel))]
	public class InStoreItemSubmitViewModel : ManagedViewModel<MySchedular.Views.InStoreItemSubmitView>
	{
		private string _displayName = AppResource.SchedulerResource.DisplayName_SubmitInStoreItem;
		public override string DisplayName {
			get { return _displayName; }
			set { _displayName = value; }
		}
		private BindableCollection<ServiceDto> _services;
		private ServiceDto _selectedService;
        private string _invoiceNo;
        private InvoiceDto _invoice;
		/// <summary>
		/// Starts true and is cleared only after a successful DoSubmit, so any other way of closing
		/// leaves it true for the caller.
		/// </summary>
		public bool IsCancelled = true;

		private BindableCollection<PrePurchasedItemDto> _inStoreItems;
		private PrePurchasedItemDto _selectedInStoreItem;

		public BindableCollection<ServiceDto> Services {
			get { return _services; }
			set {
				_services = value;
				NotifyOfPropertyChange (() => Services);
			}
		}
		public ServiceDto SelectedService {
			get { return _selectedService; }
			set {
				_selectedService = value;
				NotifyOfPropertyChange (() => SelectedService);
			}
		}
        public string InvoiceNo {
            get { 
                return _invoiceNo; 
            }
            set {
                _invoiceNo = value;
                NotifyOfPropertyChange(() => InvoiceNo);
            }
        }
        public InvoiceDto Invoice {
            get { 
                return _invoice; 
            }
            set {
                _invoice = value;
                NotifyOfPropertyChange(() => Invoice);
            }
        }
        /// <summary>
        /// Non-numeric or empty invoice text makes the parse throw, and the method then returns
        /// silently with no message. When an invoice is found, the method also replaces Client with
        /// the customer looked up by the invoice's ShipTo.
        /// </summary>
        public void LoadInvoice() {
            WaitCursor.Show ();
            int invNo = 0;
            try {
                invNo = int.Parse(_invoiceNo);
            } catch {
                return;
            }
            var rst = (InvoiceEventResult)new EventDispatcher ().Dispatch (new InvoiceEvent (InvoiceEvent.FindByInvoiceNo) { InvoiceNo = invNo });
            if (!rst.Success) {
                PopUpUtil.Error (rst.Msg);
                return;
            }
            if (rst.InvoiceDto == null) {
                PopUpUtil.Error (AppResource.SchedulerResource.ErrMsg_Invoice_NotFound);
                return;
            }
            Invoice = rst.InvoiceDto;
            // InvoiceInfo is computed from _invoice and has no setter, so its change must be
            // raised here by hand.
            NotifyOfPropertyChange (() => InvoiceInfo);

            var custRst = (CustEventResult) new EventDispatcher ().Dispatch (new CustEvent(CustEvent.FindById) { CustId = Invoice.ShipTo });
            Client = custRst.Client;
        }

		/// <summary>
		/// Master services are added before the vendor's own services, so they head the list. The
		/// item list is replaced with an empty one, which discards any items already added.
		/// </summary>
		public void PrepareData()
		{
            var rst = (MyServEventResult)new EventDispatcher().Dispatch(new MyServEvent(MyServEvent.FindAvailByVender) { VenderId = CurrentUser.Vender.Id });
            var srvs = new BindableCollection<ServiceDto>();
			foreach (var msrv in rst.MasterServices) {
				srvs.Add (msrv);
			}
			foreach (var srv in rst.Services) {
				srvs.Add (srv);
			}
			Services = srvs;
            InStoreItems = new BindableCollection<PrePurchasedItemDto>();
		}

        /// <summary>
        /// Each invoice line becomes name, a space, the quantity, then the currency text of amount
        /// times quantity, ending with CRLF. For example, a line named Wax with Qty 2 and Amount 15
        /// gives "Wax 2" followed by the currency form of 30. With no invoice the text is empty.
        /// </summary>
        public string InvoiceInfo {
            get {
                if(_invoice == null) {
                    return "";
                }
                var ret = "";
                foreach(var line in _invoice.Lines) {
                    ret += line.Name + " " + line.Qty.ToString() + Common.Util.StrUtil.ToCurrency(line.Amount * (decimal)line.Qty) + "\r\n";
                }
                return ret;
            }
        }
            

		public BindableCollection<PrePurchasedItemDto> InStoreItems {
			get { return _inStoreItems; }
			set { 
				_inStoreItems = value;
				NotifyOfPropertyChange(()=> InStoreItems);
			}
		}
		public PrePurchasedItemDto SelectedInStoreItem {
			get { return _selectedInStoreItem; }
			set { 
				_selectedInStoreItem = value;
				NotifyOfPropertyChange(()=> SelectedInStoreItem);
			}
		}

		/// <summary>
		/// Copies the selected service's name, fee and id into a new item numbered Count + 1, so a
		/// list of two items gets a third item numbered 3. The same service can be added
		/// repeatedly.
		/// </summary>
		public void AddToItems() {
			if (_selectedService == null)
				return;
			var item = new PrePurchasedItemDto ();
			item.Name = _selectedService.Name;
			item.ItemValue = _selectedService.Fee;
			item.RefId = _selectedService.Id;
			item.LineNum = InStoreItems.Count + 1;
			InStoreItems.Add (item);
		}

		/// <summary>
		/// Removes the first item whose Id equals the selection's Id, then renumbers the rest from
		/// 1. The selection moves to the item that followed the removed one, or else to the last
		/// item, or else to null. For example, removing item 2 of 3 leaves the former third item
		/// numbered 2 and selected.
		/// </summary>
		public void RemoveFromItems() {
			if (_selectedInStoreItem == null)
				return;
			PrePurchasedItemDto selected = null;
			PrePurchasedItemDto removed = null;
			foreach (var item in _inStoreItems) {
				// The loop runs one step past the match so that `selected` captures the following
				// item.
				if (removed != null) {
					selected = item;
					break;
				}
				if (item.Id.Equals (SelectedInStoreItem.Id)) {
					removed = item;
				}
			}
            InStoreItems.Remove(removed);
            var itemList = new BindableCollection<PrePurchasedItemDto>();
            var i = 1;
            foreach(var item in InStoreItems) {
                item.LineNum = i;
                if (selected != null && item.Id.Equals(selected.Id)) {
                    selected = item;
                }
                itemList.Add(item);
                i++;
            }
            // A new collection is assigned instead of editing in place, so the view is notified of
            // the whole list with its new line numbers.
            InStoreItems = itemList;

            if (selected != null) {
                SelectedInStoreItem = selected;
            } else if (_inStoreItems.Count > 0) {
                SelectedInStoreItem = _inStoreItems [_inStoreItems.Count - 1];
            } else {
                SelectedInStoreItem = null;
            }
		}

        private ClientDto _client;
        public ClientDto Client {
            get { return _client; }
            set { 
                _client = value; 
                NotifyOfPropertyChange (() => Client);
            }
        }
        /// <summary>
        /// Shows the patient search as a modal, centred dialog. Only if the user does not cancel is
        /// the chosen patient's Id used to fetch the full client.
        /// </summary>
        public void SelectClient() {
            WaitCursor.Show ();
            var model = new PatientSearchViewModel ();
            dynamic dlgSetting = new ExpandoObject ();
            dlgSetting.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            AppContext.Instance.windowManager.ShowDialog (model, null, dlgSetting);
            if (!model.IsCancelled) {
                var rst = (CustEventResult)new EventDispatcher ().Dispatch (new CustEvent(CustEvent.FindById) { CustId = model.SelectedPatient.Id });
                Client = rst.Client;
            }
        }

        /// <summary>
        /// Clears the invoice and client and reloads services, which also empties the item list.
        /// InvoiceNo is left as typed.
        /// </summary>
        public void Reset() {
            Invoice = null;
            Client = null;
            PrepareData ();
        }
		/// <summary>
		/// An empty list returns without a message. A missing client is an error. A missing invoice
		/// asks for confirmation, and answering no aborts the submit.
		/// </summary>
		public void DoSubmit() {
            if (_inStoreItems == null || _inStoreItems.Count == 0)
                return;
			
            if (Client == null) {
                PopUpUtil.Error (AppResource.SchedulerResource.Err_Cust_Info_Missing);
                return;
            }
            if (Invoice == null) {
                if (!PopUpUtil.YesOrNo(AppResource.SchedulerResource.Warn_Submit_InStoreItem_Miss_Source_Invoice))
                    return;
            }
            var itemList = new List<PrePurchasedItemDto> ();
			// The item objects themselves get the client and invoice ids, so these values stay on
			// them even if the submit fails.
			foreach (var item in _inStoreItems) {
                if (Invoice != null) {
                    item.SourceInvoiceId = Invoice.Id;
                }
                item.ClientId = Client.Id;
				itemList.Add (item);
			}
            var rst = (InStoreEventResult)new EventDispatcher ().Dispatch (
                          new InStoreEvent (InStoreEvent.AddBatchInStoreItems) { 
					Items = itemList,
					VenderId = CurrentUser.Vender.Id
				});
			if (!rst.Success) {
                PopUpUtil.Error (rst.Msg);
				return;
			}
            PopUpUtil.Info (AppResource.SchedulerResource.Msg_Save_Success);
			IsCancelled = false;
			TryClose ();
		}

		public void DoClose() {
			TryClose ();
		}
		public void PreviewKeyUp(KeyEventArgs e)
		{
			if (Key.Equals (e.Key, Key.Escape)) {
				DoClose ();
				return;	
			}
		}

        protected override void RefreshView()
        {
            
        }
	}
}
