/*
 * Backs a paged list of payment records that can be scoped to one client. DoRefresh sends the
 * current PaymentModel and CustId through a SearchPagesItems event. The page model carries the
 * page number, the page size taken from SelectedPageSize and the filter text from SearchStr. The
 * returned page is assigned back to PaymentModel, whose setter rebuilds Items and selects the
 * first row. The paging methods move PaymentModel.Current and then refresh, and DoSearch,
 * DoClearSearch and Enter in the search box all end in DoRefresh. DoRemove and DoEdit act on
 * SelectedItem. PrepareDate must run and PaymentModel must be set before a refresh or a SearchStr
 * change, since both dereference them.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using AppResource;
using RemoteAppEvent.Event;
using RemoteAppEvent.Result;
using Caliburn.Micro;
using RemoteDto;
using MySchedular.Com;
using MySchedular.Other;
using MySchedular.Util;
using MySchedular.Views;

namespace MySchedular.ViewModels
{
    [Export(typeof(ManagePaymentTabViewModel))]
    public class ManagePaymentTabViewModel : ManagedViewModel<ManagePaymentTabView>
    {
        /// <summary>
        /// Guards DoRefresh against re-entry; every exit path of DoRefresh resets it to false.
        /// </summary>
        private bool _loading;
        private PagedItemListModel<PaymentItem> _paymentModel;
        private List<ComboBoxListItem> _pageSizes;
        private ComboBoxListItem _selectedPageSize;

        private BindableCollection<PaymentListItemModel> _items;
        private PaymentListItemModel _selectedItem;
        private string _searchStr;


        /// <summary>
        /// When Cust is set, the client's name and number are appended as a breadcrumb, for example
        /// the payment record title followed by " &gt;&gt; " and Cust.NameAndNo.
        /// </summary>
        public override string DisplayName =>
            Cust == null ? SchedulerResource.C_Payment_Record : SchedulerResource.C_Payment_Record + " >> " +
                                                                Cust.NameAndNo;

        public ClientDto Cust { get; set; }

        public PagedItemListModel<PaymentItem> PaymentModel
        {
            get => _paymentModel;
            set
            {
                _paymentModel = value;
                NotifyOfPropertyChange(() => PaymentModel);
                // CurrentPage is derived from the page model, so it is notified here whenever the
                // page object changes.
                NotifyOfPropertyChange(() => CurrentPage);

                // Each row is wrapped in a PaymentListItemModel inside a fresh collection; a null
                // model or a null Items list yields an empty list and no selection.
                BindableCollection<PaymentListItemModel> items = new BindableCollection<PaymentListItemModel>();
                if (_paymentModel != null)
                {
                    if (_paymentModel.Items != null)
                    {
                        foreach (PaymentItem item in _paymentModel.Items)
                        {
                            items.Add(new PaymentListItemModel() {Data = item});
                        }
                    }
                }

                Items = items;
                if (_items.Count > 0)
                {
                    SelectedItem = _items[0];
                }
            }
        }

        /// <summary>
        /// Zero when no page model is loaded.
        /// </summary>
        public int CurrentPage => _paymentModel == null ? 0 : _paymentModel.Current;


        public List<ComboBoxListItem> PageSizes
        {
            get => _pageSizes;
            set
            {
                _pageSizes = value;
                NotifyOfPropertyChange(() => PageSizes);
            }
        }

        public ComboBoxListItem SelectedPageSize
        {
            get => _selectedPageSize;
            set
            {
                _selectedPageSize = value;
                NotifyOfPropertyChange(() => SelectedPageSize);
            }
        }

        public void PrepareDate()
        {
            List<ComboBoxListItem> sizes = new List<ComboBoxListItem>();
            // Offers page sizes of 30 and 50 rows, with 30 selected by default; DoRefresh casts
            // the selected Data to int to set the page size.
            sizes.Add(new ComboBoxListItem() {Display = "30", Data = 30});
            sizes.Add(new ComboBoxListItem() {Display = "50", Data = 50});
            PageSizes = sizes;
            SelectedPageSize = sizes[0];
        }

        public bool ItemSelected => _selectedItem != null;

        public BindableCollection<PaymentListItemModel> Items
        {
            get => _items;
            set
            {
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        public PaymentListItemModel SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                NotifyOfPropertyChange(() => SelectedItem);
                NotifyOfPropertyChange(() => ItemSelected);
            }
        }


        public string CustId { get; set; }

        public void DoSearch()
        {
            DoRefresh();
        }

        public string SearchStr
        {
            get => _searchStr;
            set
            {
                _searchStr = value;
                NotifyOfPropertyChange(() => SearchStr);
                // Non-blank search text drops the client scope, so the search spans all clients;
                // blank text leaves CustId as it was.
                if (!string.IsNullOrWhiteSpace(_searchStr))
                {
                    CustId = null;
                }

                // The filter is only stored on the page model and takes effect at the next
                // DoRefresh, which sends the model to the search.
                PaymentModel.FilterStr = _searchStr;
            }
        }


        public void DoRefresh()
        {
            if (_loading)
            {
                return;
            }

            _loading = true;
            WaitCursor.Show();
            if (!CheckAccount())
            {
                _loading = false;
                return;
            }

            // The selection is cleared before the search, so a failed search leaves nothing
            // selected.
            SelectedItem = null;

            PaymentModel.PageSize = (int) SelectedPageSize.Data;
            PaymentEventResult res =
                (PaymentEventResult) new EventDispatcher().Dispatch(
                    new PaymentEvent(PaymentEvent.SearchPagesItems) {CustId = CustId, Page = PaymentModel});
            if (!res.Success)
            {
                PopUpUtil.Error(res.Msg);
                _loading = false;
                return;
            }

            // Assigning the returned page runs the PaymentModel setter, which rebuilds Items and
            // selects the first row.
            PaymentModel = res.Page;
            _loading = false;
        }

        public void DoRemove()
        {
            WaitCursor.Show();

            if (SelectedItem == null)
            {
                return;
            }

            if (!CheckAccount())
            {
                return;
            }

            if (PopUpUtil.YesOrNo(SchedulerResource.Msg_ConfirmToRemove))
            {
                PaymentEventResult paymentEventResult =
                    (PaymentEventResult) new EventDispatcher().Dispatch(
                        new PaymentEvent(PaymentEvent.DeleteById) {PaymentId = SelectedItem.Data.Id});

                // After a successful delete, the row is removed from the local list without
                // reloading the page.
                if (!HasErrorWithMsg(paymentEventResult))
                {
                    Items.Remove(SelectedItem);
                    SelectedItem = null;
                }
            }
        }


        public void DoEdit()
        {
            WaitCursor.Show();
            dynamic settings = new System.Dynamic.ExpandoObject();
            if (!CheckAccount())
            {
                return;
            }

            settings.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            // The full payment is fetched by id instead of reusing the data held by the list row.
            PaymentEventResult paymentEventResult =
                (PaymentEventResult) new EventDispatcher().Dispatch(
                    new PaymentEvent(PaymentEvent.FindById) {PaymentId = SelectedItem.Data.Id});
            if (HasErrorWithMsg(paymentEventResult))
            {
                return;
            }

            PaymentEditAdvViewModel model = new PaymentEditAdvViewModel();
            model.PrepareData();
            model.Payment = paymentEventResult.Payment;
            model.IsCreating = false;

            // When the payment is linked to an invoice, the dialog also receives that invoice with
            // its total and the amount paid; a missing invoice result gives zero for both.
            if (!string.IsNullOrWhiteSpace(model.Payment.InvoiceId))
            {
                ReaderEventResult readerEventResult =
                    (ReaderEventResult) new EventDispatcher().Dispatch(
                        new ReaderEvent(ReaderEvent.GetInvoiceComplex) {Id = model.Payment.InvoiceId});
                model.Invoice = readerEventResult.InvoiceComplexItem;
                model.Total = readerEventResult.InvoiceComplexItem?.Invoice.Total ?? 0.0M;
                model.Paid = readerEventResult.InvoiceComplexItem?.Paid ?? 0.0M;
            }

            AppContext.Instance.windowManager.ShowDialog(model, /*ownerViewModel*/null, settings);

            // Only a confirmed dialog is saved; a cancelled one discards its changes without a
            // server call.
            if (!model.IsCancelled)
            {
                PaymentEventResult res = (PaymentEventResult) new EventDispatcher().Dispatch(
                    new PaymentEvent(PaymentEvent.UpdatePayment) {Payment = model.Payment});
                if (!res.Success)
                {
                    PopUpUtil.Error(res.Msg);
                    return;
                }

                WaitCursor.Show();
                // After saving, the row is reloaded from the server and its Data is replaced in
                // place, so it keeps its position without a page refresh.
                PaymentEventResult finding = (PaymentEventResult) new EventDispatcher().Dispatch(
                    new PaymentEvent(PaymentEvent.FindItemById) {PaymentId = model.Payment.Id});
                SelectedItem.Data = finding.Item;
            }
        }

        public void DoClearSearch()
        {
            // SearchStr is cleared through its setter so the page model's filter is reset too; the
            // client scope is then dropped and the list reloaded.
            SearchStr = null;
            CustId = null;
            DoSearch();
        }

        /// <summary>
        /// PreFive, PreOne, NextFive and NextOne are page numbers supplied by the page model; each
        /// navigation method sets Current to one of them and reloads.
        /// </summary>
        public void goPreFivePage()
        {
            PaymentModel.Current = PaymentModel.PreFive;
            DoRefresh();
        }

        public void goPrePage()
        {
            PaymentModel.Current = PaymentModel.PreOne;
            DoRefresh();
        }

        public void goNextFivePage()
        {
            PaymentModel.Current = PaymentModel.NextFive;
            DoRefresh();
        }

        public void goNextPage()
        {
            PaymentModel.Current = PaymentModel.NextOne;
            DoRefresh();
        }

        protected override void RefreshView()
        {
        }

        public void PreviewKeyUp(KeyEventArgs e)
        {
            // Enter starts a search only while the view's search box has focus.
            if (e.Key.Equals(Key.Return) && ThisView.SearchStr.IsFocused)
            {
                DoSearch();
            }
        }
    }
}
