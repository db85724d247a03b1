/*
 * Backs a payment edit dialog. PrepareData loads the enabled payment methods into Types; assigning
 * Payment then picks the matching method (or the first), copies its account id into CustId and
 * starts a background customer lookup that fills in-store credit, member card and CustCreditStr.
 * Each PayingAmount change recomputes the overpaid amount and re-picks where the excess goes, a
 * customer top-up or an employee tip, from Invoice's BillTo and Provider. DoSave runs permission,
 * overpayment, zero-amount and balance checks before clearing IsCancelled and closing, so the
 * caller reads IsCancelled and Payment afterwards. Invoice must be set before an amount above the
 * balance is entered, since ChangeOverPaidOpts reads it.
 */
using Caliburn.Micro;
using Common;
using Common.Util;
using Dto;
using MySchedular.Com;
using MySchedular.Other;
using MySchedular.Util;
using MySchedular.Views;
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(PaymentEditAdvViewModel))]
    public class PaymentEditAdvViewModel : ManagedViewModel<PaymentEditAdvView>
    {
        private string _displayName = AppResource.SchedulerResource.DisplayName_PaymentEdit;

        public PaymentEditAdvViewModel()
        {

        }

        protected override void RefreshView()
        {

        }


        /// <summary>
        /// Stores into the backing field so a caller can replace the resource-based title.
        /// </summary>
        public override string DisplayName
        {
            set { _displayName = value; }
            get
            {
                return _displayName;
            }
        }

        /// <summary>
        /// The payment being edited; PayingAmount's setter and DoSave read and write it directly,
        /// so it must be assigned through Payment before they run.
        /// </summary>
        private PaymentDto _payment;

        private BindableCollection<PaymentMethodDtoModel> types;
        private PaymentMethodDtoModel selectedType;

        private decimal total;
        /// <summary>
        /// The setter stores the raw value and notifies only TotalStr; the getter passes total
        /// through decimalToCurrency, while TotalStr, OverPaidAmount and DoSave use the raw field.
        /// </summary>
        public decimal Total
        {
            set
            {
                total = value;
                NotifyOfPropertyChange(() => TotalStr);
            }
            get
            {
                return total.decimalToCurrency();
            }
        }
        public string TotalStr
        {
            get
            {
                return total.ToCurrency();
            }
        }

        private decimal paid;

        /// <summary>
        /// Same pattern as Total, except PaidStr formats the getter's converted value rather than
        /// the raw field.
        /// </summary>
        public decimal Paid
        {
            set
            {
                paid = value;
                NotifyOfPropertyChange(() => PaidStr);
            }
            get
            {
                return paid.decimalToCurrency();
            }
        }

        public string PaidStr
        {
            get
            {
                return Paid.ToCurrency();
            }
        }

        public BindableCollection<PaymentMethodDtoModel> Types
        {
            set
            {
                types = value;
                NotifyOfPropertyChange(() => Types);
            }
            get
            {
                return types;
            }
        }


        /// <summary>
        /// A null value clears the field without notifying or touching Payment; a non-null method
        /// writes its Data.Name into Payment.TransactionType, so Payment must already be set.
        /// </summary>
        public PaymentMethodDtoModel SelectedType
        {
            set
            {
                selectedType = value;
                if (selectedType != null)
                {
                    Payment.TransactionType = selectedType.Data.Name;

                    NotifyOfPropertyChange(() => SelectedType);
                }
            }
            get
            {
                return selectedType;
            }
        }

        /// <summary>
        /// Picks the first method whose name equals code exactly and requires types to be loaded;
        /// when none matches, SelectedType keeps its earlier value, and the warning appears only if
        /// that is also null.
        /// </summary>
        public void SetSelectedType(string code)
        {
            foreach (PaymentMethodDtoModel item in types)
            {
                if (item.Data.Name.Equals(code))
                {
                    SelectedType = item;
                    break;
                }
            }

            if (SelectedType == null)
            {
                PopUpUtil.Warning("支付类型未选定，使用默认值");
            }
        }

        /// <summary>
        /// The value must not be null. The field is assigned first because SelectedType's setter
        /// writes TransactionType into it; setting CustId from AccountId then starts the background
        /// customer lookup.
        /// </summary>
        public PaymentDto Payment
        {
            set
            {
                _payment = value;
                SelectedType = findPayType(_payment.TransactionType);
                NotifyOfPropertyChange(() => Payment);
                NotifyOfPropertyChange(() => IsReadOnly);
                NotifyOfPropertyChange(() => IsEnabled);

                CustId = value.AccountId;

                loadInstoreInfo();
            }
            get
            {
                return _payment;
            }
        }

        /// <summary>
        /// True for a new payment: it selects the PaymentCreate rather than the PaymentEdit
        /// permission, enables the overpayment check in DoSave and makes IsReadOnly false; set it
        /// before Payment so the IsReadOnly notification reflects it.
        /// </summary>
        public bool IsCreating = false;

        /// <summary>
        /// Stays true unless DoSave passes every check, so DoCancel, Escape or closing the window
        /// all leave it true.
        /// </summary>
        public bool IsCancelled = true;

        public decimal PayingAmount
        {
            set
            {
                // Rounds to two places with the default to-even midpoint rule, e.g. 12.345 becomes
                // 12.34, then refreshes the overpaid label and target.
                _payment.Amount = Math.Round(value, 2);
                NotifyOfPropertyChange(() => PayingAmount);
                NotifyOfPropertyChange(() => labelOverPaid);
                ChangeOverPaidOpts();
            }
            get
            {
                if (_payment == null)
                {
                    return decimal.Zero;
                }
                return _payment.Amount;
            }
        }

        /// <summary>
        /// Sets the amount to what is still owed, e.g. Total 100 and Paid 30 give 70; it uses the
        /// getters, so both values pass through decimalToCurrency before the subtraction.
        /// </summary>
        public void PayFull()
        {
            PayingAmount = Total - Paid;
        }

        /// <summary>
        /// Returns the method whose name equals code, null when types is not loaded, and otherwise
        /// falls back to the first method, which requires at least one enabled method.
        /// </summary>
        private PaymentMethodDtoModel findPayType(string code)
        {
            if (types == null)
            {
                return null;
            }
            foreach (PaymentMethodDtoModel item in types)
            {
                if (item.Data.Name.Equals(code))
                {
                    return item;
                }
            }
            return types[0];
        }

        /// <summary>
        /// Wraps each enabled method returned by the dispatcher in a PaymentMethodDtoModel; a
        /// disabled method used by a stored payment is dropped, so findPayType falls back to the
        /// first entry. On failure Types keeps its previous value.
        /// </summary>
        public void PrepareData()
        {
            var result = new EventDispatcher().Dispatch(
                new AppEvent.Event.PaymentEvent(
                     AppEvent.Event.PaymentEvent.LoadPaymentMethods)
                    ) as AppEvent.Result.PaymentEventResult;
            if (!result.Success)
            {
                PopUpUtil.Error("载入支付类型失败");
                return;
            }
            var datas = new Caliburn.Micro.BindableCollection<PaymentMethodDtoModel>();

            foreach (var item in result.PaymentMethods)
            {
                if (!item.IsEnabled)
                { //非启用的不显示。包括历史保存的
                    continue;
                }
                var model = new PaymentMethodDtoModel();
                model.Data = item;
                datas.Add(model);
            }

            Types = datas;

        }

        public void DoSave()
        {
            if (IsCreating)
            {
                if (!HasPermission(Permission.PaymentCreate))
                {
                    PopUpUtil.AccessDeny(Permission.PaymentCreate);
                    return;
                }
            }
            else
            {
                if (!HasPermission(Permission.PaymentEdit))
                {
                    PopUpUtil.AccessDeny(Permission.PaymentEdit);
                    return;
                }
            }
            // Only new payments are checked: when the amount exceeds the rounded balance and no
            // overpayment target was chosen (neither BillTo nor Provider on the invoice), the
            // amount is reset to the balance and the dialog stays open. For example, total 100,
            // paid 30 and amount 80 reset it to 70.
            if (Payment.Amount > Math.Round(total - paid, 2) && IsCreating)
            { //实付超过欠费时。只限增加操作
                if (SelectedOverPaidOpt.Equals(OverPaidOpt.Not))
                {
                    PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_Payment_PayingMuch);
                    Payment.Amount = total - paid;
                    NotifyOfPropertyChange(() => Payment);
                    NotifyOfPropertyChange(() => PayingAmount);
                    NotifyOfPropertyChange(() => labelOverPaid);
                    return;
                }
            }
            if (Payment.Amount == decimal.Zero)
            {
                PopUpUtil.Error(AppResource.SchedulerResource.ErrMsg_Payment_Zero);
                return;
            }
            // Methods tied to in-store credit may not exceed _custCredit, which stays zero until
            // the background lookup completes.
            if (selectedType != null && selectedType.Data.AssoTo != null)
            {
                if (selectedType.Data.AssoTo
                    .Equals(InStoreType.Credit.ToString()))
                {
                    if (Payment.Amount > _custCredit)
                    {
                        PopUpUtil.Error(AppResource.SchedulerResource.Msg_InSuffcient_InStoreCredit);
                        return;
                    }
                }
            }
            // Member-card methods need a loaded card that has a balance, and the amount must not
            // exceed that balance.
            if (selectedType != null && selectedType.Data.AssoTo != null)
            {
                if (selectedType.Data.AssoTo
                    .Equals(InStoreType.MyCardCredit.ToString()))
                {
                    if (_myCard == null || _myCard.Balance == null)
                    {
                        PopUpUtil.Error("无会员卡，或无余额");
                        return;
                    }
                    if (Payment.Amount > _myCard.Balance.Balance)
                    {
                        PopUpUtil.Error(AppResource.SchedulerResource.Msg_InSuffcient_InCardCredit);
                        return;
                    }
                }
            }
            // Reached only after every check passes; this marks the dialog as confirmed for the
            // caller.
            IsCancelled = false;

            TryClose();
        }
        public void DoCancel()
        {
            TryClose();
        }

        /// <summary>
        /// Escape cancels and Return attempts a save; other keys are ignored.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }
            else if (e.Key.Equals(Key.Return))
            {
                DoSave();
            }
        }

        /// <summary>
        /// Existing payments are read-only; only new ones can be edited.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return !IsCreating;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return !IsReadOnly;
            }
        }

        private ComplexInvoice _invoice;

        public ComplexInvoice Invoice
        {
            set
            {
                _invoice = value;
            }
            get
            {
                return _invoice;
            }
        }

        /// <summary>
        /// Keeps the overpaid target in step with OverPaidAmount. No excess resets it to Not; a new
        /// excess prefers the customer and falls back to the employee. While already overpaid, each
        /// call switches to the other party if it exists, so with both present, amounts of 110 then
        /// 120 against 100 owed give ToCustomer then ToEmployee.
        /// </summary>
        public void ChangeOverPaidOpts()
        {
            if (OverPaidAmount <= decimal.Zero)
            {// 没有多付，就不操作
                SelectedOverPaidOpt = OverPaidOpt.Not;
                return;
            }
            else
            { // 如果有多付
                if (SelectedOverPaidOpt.Equals(OverPaidOpt.Not))
                { // 上次没有多付
                    if (Invoice.BillTo != null)
                    { // 有客户
                        SelectedOverPaidOpt = OverPaidOpt.ToCustomer;
                    }
                    else if (Invoice.Provider != null)
                    { // 无客户
                        SelectedOverPaidOpt = OverPaidOpt.ToEmployee;
                    }
                }
                else
                {// 如果已经多付，则重新选择操作方式
                    if (SelectedOverPaidOpt.Equals(OverPaidOpt.ToEmployee))
                    { // 是付给员工的
                        if (Invoice.BillTo != null)
                        { // 有客户
                            SelectedOverPaidOpt = OverPaidOpt.ToCustomer;
                        }
                    }
                    else
                    { // 付给客户
                        if (Invoice.Provider != null)
                        {// 有员工
                            SelectedOverPaidOpt = OverPaidOpt.ToEmployee;
                        }
                    }
                }
            }
        }

        private OverPaidOpt _selectedOverPaidOpt;
        /// <summary>
        /// Private so only ChangeOverPaidOpts chooses it; each assignment refreshes OverPaidDetail.
        /// </summary>
        private OverPaidOpt SelectedOverPaidOpt
        {
            set
            {
                _selectedOverPaidOpt = value;
                NotifyOfPropertyChange(() => OverPaidDetail);
            }
            get
            {
                return _selectedOverPaidOpt;
            }
        }

        /// <summary>
        /// Relies on ChangeOverPaidOpts having picked ToCustomer or ToEmployee only when BillTo or
        /// Provider is present.
        /// </summary>
        public string OverPaidDetail
        {
            get
            {
                if (_selectedOverPaidOpt.Equals(OverPaidOpt.ToCustomer))
                {
                    return "当前客户【" + Invoice.BillTo.NameAndNo + "】充值 " + OverPaidAmount.ToCurrency();
                }
                if (_selectedOverPaidOpt.Equals(OverPaidOpt.ToEmployee))
                {
                    return "雇员(" + Invoice.Provider.Name + ")小费: " + OverPaidAmount.ToCurrency();
                }
                return "无操作";
            }
        }

        /// <summary>
        /// Amount plus what was already paid minus the total, from the raw fields: total 100, paid
        /// 30 and amount 80 give 10, while a negative result means money is still owed.
        /// </summary>
        private decimal OverPaidAmount
        {
            get
            {
                if (Payment == null)
                {
                    return decimal.Zero;
                }
                return Payment.Amount + paid - total;
            }
        }

        public string labelOverPaid
        {
            get
            {
                string str = "多付金额: ";
                // A negative excess is shown as zero.
                if (Payment == null || OverPaidAmount < decimal.Zero)
                {
                    str += decimal.Zero.ToCurrency();
                }
                else
                {
                    str += OverPaidAmount
                         .decimalToCurrency().ToCurrency();
                }
                return str;
            }
        }

        /// <summary>
        /// This field, _myCard and _clientNameAndNo are written by loadInstoreInfo on a worker task
        /// and read by DoSave and CustCreditStr.
        /// </summary>
        private decimal _custCredit;

        private MyCardDto _myCard;

        private string _clientNameAndNo;
        /// <summary>
        /// Builds multi-line text for the customer, in-store credit and card; a card without a
        /// balance shows zero.
        /// </summary>
        public string CustCreditStr
        {
            get
            {
                var credit = _clientNameAndNo + "\r\n";
                credit += "可用店内金额:\r\n "
                    + _custCredit.ToCurrency() + "\r\n";
                if (_myCard != null)
                {
                    credit += _myCard.CardName + "金额:\r\n"
                        + (_myCard.Balance != null ? _myCard.Balance.Balance : decimal.Zero).ToCurrency();
                }
                else
                {
                    credit += "无会员卡或已过期";
                }

                return credit;
            }
        }

        private string _cardNo;
        public string CardNo
        {
            set
            {
                _cardNo = value;
                NotifyOfPropertyChange(() => CardNo);
            }
            get
            {
                return _cardNo;
            }
        }

        private string _custId;
        public string CustId
        {
            set
            {
                _custId = value;
                NotifyOfPropertyChange(() => CustId);
            }
            get
            {
                return _custId;
            }
        }

        /// <summary>
        /// An empty card number returns before any lookup. On a hit, CustId switches to the card's
        /// owner and the in-store info is reloaded, which also rebinds Payment.AccountId to that
        /// customer.
        /// </summary>
        public void ReadCard()
        {
            WaitCursor.Show();
            if (string.IsNullOrEmpty(_cardNo))
            {
                return;
            }
            var result = new EventDispatcher().Dispatch(
                     new AppEvent.Event.MyCardEvent(
                         AppEvent.Event.MyCardEvent.GetByCardNo)
                     {
                         CardNo = _cardNo
                     }) as AppEvent.Result.MyCardEventResult;
            if (result.Success)
            {
                if (result.dto.IsNotNull())
                {
                    CustId = result.dto.CustId;
                    loadInstoreInfo();
                }
                else
                {
                    PopUpUtil.Error("找不到会员卡");
                }
            }
            else
            {
                PopUpUtil.Error("查找会员卡出错");
            }
        }

        /// <summary>
        /// Shows the card search modally; only a confirmed selection copies its card number and
        /// runs ReadCard.
        /// </summary>
        public void SearchCard()
        {
            WaitCursor.Show();
            var viewModel = new CardSearchViewModel();
            dynamic setting = new System.Dynamic.ExpandoObject();
            setting.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            AppContext.Instance.windowManager.ShowDialog(viewModel, null, setting);
            if (!viewModel.IsCancelled
                && viewModel.SelectedItem != null)
            {
                var dto = viewModel.SelectedItem.Data as MyCardItem;
                CardNo = dto.CardNo;
                ReadCard();
            }
        }


        /// <summary>
        /// Runs the customer lookup on a worker task and is skipped when CustId is empty. Fields
        /// are written on that thread, and only the CustCreditStr notification is marshalled to the
        /// UI dispatcher. A failed lookup or a missing client leaves earlier values in place.
        /// </summary>
        private void loadInstoreInfo()
        {
            if (!string.IsNullOrEmpty(CustId))
            {
                System.Threading.Tasks.Task.Factory
                .StartNew(() =>
                {
                    var result = new EventDispatcher().Dispatch(
                     new AppEvent.Event.CustEvent(
                         AppEvent.Event.CustEvent.FindById)
                     {
                         CustId = CustId
                     }) as AppEvent.Result.CustEventResult;
                    if (result.Success)
                    {
                        if (result.Client != null)
                        {
                            _clientNameAndNo = result.Client.NameAndNo;
                            _myCard = result.Client.MyCard;
                            _custCredit = result.Client.InStoreCredit;
                            // Reads CustId again at this point, so a change made after the task
                            // started is what gets stored.
                            Payment.AccountId = CustId;
                            if (_myCard != null)
                            {
                                CardNo = _myCard.CardNo;
                            }
                            System.Windows.Application.Current.Dispatcher.Invoke(() =>
                            {
                                NotifyOfPropertyChange(() => CustCreditStr);
                            }
                            );
                        }
                    }
                });
            }
        }
    }
}
