/*
 * Drives a dialog for entering a new payment, or viewing an existing one, against an amount due.
 * PrepareData has to run before Payment is assigned, because Payment's setter looks up the
 * matching method in Types. Picking a method tied to in-store credit fetches the customer's credit
 * through EventDispatcher. DoSave checks permission, amount limits, credit and, with PayFull,
 * exact settlement, then clears IsCancelled and closes. The caller reads IsCancelled and Payment
 * afterwards, and IsCreating switches the view between editable and read-only.
 */
using System.ComponentModel.Composition;
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using Dto;
using Common;
using Common.Util;
using MySchedular.Other;
using MySchedular.Util;
using MySchedular.Views;
using System;
using System.Windows;
using System.Windows.Input;

namespace MySchedular.ViewModels
{
    [Export(typeof(PaymentEditViewModel))]
    public class PaymentEditViewModel : ManagedViewModel<PaymentEditView>
    {
        private string _displayName = SchedulerResource.DisplayName_PaymentEdit;

        public override string DisplayName
        {
            get { return _displayName; }
            set { _displayName = value; }
        }

        private PaymentDto _payment;
        private BindableCollection<PaymentMethodDtoModel> types;
        private PaymentMethodDtoModel selectedType;
        /// <summary>
        /// total is the amount due and paid is what was already paid; DoSave checks the new amount
        /// against their difference.
        /// </summary>
        private decimal total, paid;
        /// <summary>
        /// Only changes the text returned by LabelRefund.
        /// </summary>
        public bool DoRefund = false;
        /// <summary>
        /// When true, DoSave accepts only an amount that brings Paid up to exactly Total.
        /// </summary>
        public bool PayFull = false;
        /// <summary>
        /// Picks which permission DoSave demands, drives IsReadOnly and IsEnabled, and turns on the
        /// overpay and missing-method checks in DoSave.
        /// </summary>
        public bool IsCreating = false;

        /// <summary>
        /// Cleared only when DoSave passes every check, so Escape, DoCancel or closing the window
        /// all leave it true.
        /// </summary>
        public bool IsCancelled = true;

        public PaymentEditViewModel()
        {
        }

        protected override void RefreshView()
        {
        }

        public decimal Total
        {
            get
            {
                return AppUtil.decimalToCurrency(total);
            }
            set
            {
                // The setter raises a notification only for TotalStr; the getter's value goes
                // through AppUtil.decimalToCurrency.
                this.total = value;
                NotifyOfPropertyChange(() => this.TotalStr);
            }
        }

        public string TotalStr
        {
            // Formats the raw field, while PaidStr formats the converted value from the Paid
            // getter.
            get { return total.ToCurrency(); }
        }

        public string LabelRefund
        {
            get
            {
                if (DoRefund)
                {
                    return "退款";
                }
                else
                {
                    return "";
                }
            }
        }
        public decimal Paid
        {
            get
            {
                return AppUtil.decimalToCurrency(paid);
            }
            set
            {
                this.paid = value;
                NotifyOfPropertyChange(() => this.PaidStr);
            }
        }

        public string PaidStr
        {
            get { return Paid.ToCurrency(); }
        }

        public BindableCollection<PaymentMethodDtoModel> Types
        {
            get
            {
                return this.types;
            }
            set
            {
                this.types = value;
                NotifyOfPropertyChange(() => this.Types);
            }
        }

        public PaymentMethodDtoModel SelectedType
        {
            get
            {
                return this.selectedType;
            }
            set
            {
                // A non-null method copies its Name into Payment.TransactionType, so Payment must
                // already be set whenever a non-null method is assigned.
                this.selectedType = value;
                if(this.selectedType!=null)
                {
                    Payment.TransactionType = this.selectedType.Data.Name;
                    NotifyOfPropertyChange(() => this.SelectedType);

                    // Credit is fetched only when the payment carries an account id; otherwise
                    // _custCredit keeps its previous value, which is 0 at first.
                    if (!String.IsNullOrEmpty(Payment.AccountId))
                    {
                        //Load customer credit.
                        if (InStoreType.Credit.ToString().Equals(selectedType.Data.AssoTo))
                        {
                            InStoreEventResult result = (InStoreEventResult)new EventDispatcher().Dispatch(
                                new InStoreEvent(InStoreEvent.GetCreditByCustId)
                                {
                                   CustId = Payment.AccountId
                                }, null);
                            if (result.Success)
                            {
                                _custCredit = result.CustCredit;
                            }
                            else
                            {
                                PopUpUtil.Error(result.Msg);
                                // Returns before the CustCredit notifications, so the credit label
                                // keeps its old text after a failed lookup.
                                return;
                            }
                        }
                    }
                }

                NotifyOfPropertyChange(() => this.CustCreditStr);
                NotifyOfPropertyChange(() => this.CustCreditVisibility);
            }
        }

        /// <summary>
        /// Matches on Name. With no match SelectedType keeps whatever it held before, so the
        /// warning appears only when nothing was selected earlier either.
        /// </summary>
        public void SetSelectedType(string code)
        {
            foreach (PaymentMethodDtoModel model in types)
            {
                if (model.Data.Name.Equals(code))
                {
                    SelectedType = model;
                    break;
                }
            }

            if (SelectedType == null)
            {
                PopUpUtil.Warning("支付类型未选定，使用默认值");
            }
        }

        /// <summary>
        /// Last credit loaded in SelectedType; DoSave compares credit-linked payments against it.
        /// </summary>
        private decimal _custCredit = 0;
        public string CustCreditStr
        {
            get { return "可用店内金额: "+_custCredit.ToCurrency(); }
        }

        /// <summary>
        /// Visible only when the selected method's AssoTo equals the name of InStoreType.Credit.
        /// </summary>
        public Visibility CustCreditVisibility
        {
            get
            {
                if (selectedType == null)
                {
                    return Visibility.Hidden;
                }

                if (InStoreType.Credit.ToString().Equals(selectedType.Data.AssoTo))
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
        }

        public PaymentDto Payment
        {
            get
            {
                return this._payment;
            }
            set
            {
                this._payment = value;
                // findPayType returns null while Types is unloaded, and then the TransactionType
                // write is skipped. If TransactionType matches no method, the first method is
                // selected and its name overwrites TransactionType.
                SelectedType = findPayType(_payment.TransactionType);

                NotifyOfPropertyChange(() => this.Payment);
                NotifyOfPropertyChange(() => this.IsReadOnly);
                NotifyOfPropertyChange(() => this.IsEnabled);
            }
        }

        /// <summary>
        /// Reads Decimal.Zero while no payment is set. The setter needs a payment and rounds to two
        /// places, so 10.125 is stored as 10.12, because Math.Round rounds halves to the even digit
        /// by default.
        /// </summary>
        public Decimal PayingAmount
        {
            get
            {
                if (this._payment == null)
                    return Decimal.Zero;


                return _payment.Amount;

            }
            set
            {
                _payment.Amount = Math.Round(value, 2);
                NotifyOfPropertyChange(() => this.PayingAmount);
            }
        }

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

        /// <summary>
        /// Exact Name match; otherwise the first entry. With an empty list the indexer throws, so
        /// at least one enabled method has to be loaded.
        /// </summary>
        private PaymentMethodDtoModel findPayType(String code)
        {
            if (types == null)
            {
                return null;
            }
            foreach (PaymentMethodDtoModel model in types)
            {
                if (model.Data.Name.Equals(code))
                {
                    return model;
                }
            }

            return types[0];
        }

        /// <summary>
        /// On a failed load it shows an error and leaves Types as it was. Otherwise Types is
        /// replaced with the enabled methods only.
        /// </summary>
        public void PrepareData()
        {
            
            var result = (PaymentEventResult)(new EventDispatcher().Dispatch(
                new PaymentEvent(PaymentEvent.LoadPaymentMethods), null
                ));

            if (!result.Success)
            {
                PopUpUtil.Error("载入支付类型失败");
                return;
            }

            BindableCollection<PaymentMethodDtoModel> models = new BindableCollection<PaymentMethodDtoModel>();
            foreach (PaymentMethodDto type in result.PaymentMethods)
            {
                if (type.IsEnabled)
                {
                    PaymentMethodDtoModel model = new PaymentMethodDtoModel { Data = type };
                    models.Add(model);
                }
            }
            Types = models;
        }

        public void DoSave()
        {
            // Creating needs the add permission and editing needs the edit permission; without it
            // nothing else is checked.
            if (IsCreating)
            {
                if (!HasPermission(Permission.PerPaymtAdd))
                {
                    PopUpUtil.AccessDeny(Permission.PerPaymtAdd);
                    return;
                }
            }
            else
            {
                if (!HasPermission(Permission.PerPaymtEdit))
                {
                    PopUpUtil.AccessDeny(Permission.PerPaymtEdit);
                    return;
                }
            }

            // Only while creating. Example: total 100 and paid 40 leave 60; entering 75 shows the
            // error, resets Amount to 60 and returns, so the user has to save again.
            if (this.Payment.Amount > Math.Round(this.total - this.paid, 2) && IsCreating)
            {
                //change it.
                PopUpUtil.Error(SchedulerResource.ErrMsg_Payment_PayingMuch);
                this.Payment.Amount = this.total - this.paid;
                NotifyOfPropertyChange(() => this.Payment);
                return;
            }

            // Only exactly zero is rejected here.
            if (this.Payment.Amount == 0)
            {
                PopUpUtil.Error(SchedulerResource.ErrMsg_Payment_Zero);
                return;
            }

            // A missing method is tolerated when editing an existing payment.
            if (this.selectedType == null && IsCreating)
            {
                PopUpUtil.Error(SchedulerResource.Msg_PleaseSelectItem);
                return;
            }

            // Applies only to credit-linked methods and uses the credit fetched when the method
            // was selected; with no account id that is still 0, so any positive amount fails.
            if (this.selectedType != null && this.selectedType.Data.AssoTo!=null
                && this.selectedType.Data.AssoTo.Equals(InStoreType.Credit.ToString())
                && this.Payment.Amount > _custCredit)
            {
                PopUpUtil.Error(SchedulerResource.Msg_InSuffcient_InStoreCredit);
                return;
            }

            if (PayFull)
            {
                // Uses the Total and Paid getters, which pass through AppUtil.decimalToCurrency.
                // With total 100 and paid 40, only an amount of exactly 60 passes.
                if (this.Total != this.Paid + this.Payment.Amount)
                {
                    PopUpUtil.Error("必须支付全款");
                    return;
                }
            }
            this.IsCancelled = false;
            TryClose();
        }

        /// <summary>
        /// Leaves IsCancelled true.
        /// </summary>
        public void DoCancel()
        {
            TryClose();
        }

        /// <summary>
        /// Escape cancels; Return runs the full DoSave validation and closes only if it passes.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(Key.Escape))
            {
                DoCancel();
            }

            if (e.Key.Equals(Key.Return))
            {
                DoSave();
            }
        }
    }
}
