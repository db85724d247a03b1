/*
 * Runs a dialog that adds to or refunds a customer's in-store credit. PrepareData loads the
 * enabled payment methods through the event dispatcher and sets the mode: 1 gives a top-up, and
 * any other value gives refund titles. The operator picks a customer through a search dialog and
 * enters an amount. DoSave then dispatches a ChargeCredits event with the amount multiplied by the
 * mode, so a refund is sent as a negative figure. The returned transaction is kept, which blocks
 * further submits and enables printing a receipt for it.
 */
using AppEvent.Event;
using AppEvent.Result;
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
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace MySchedular.ViewModels
{
    [Export(typeof(ChargeInStoreCreditViewModel))]
    public class ChargeInStoreCreditViewModel : ManagedViewModel<ChargeInStoreCreditView>
    {
        private BindableCollection<PaymentMethodDtoModel> types;
        private PaymentMethodDtoModel selectedType;
        /// <summary>
        /// Used as the window title until PrepareData replaces it according to the mode.
        /// </summary>
        private string _displayName = "顾客充值";
        /// <summary>
        /// Mode sign that multiplies PayingAmount in DoSave; the permission checks there act only
        /// on 1 and -1, and the credit check only on -1.
        /// </summary>
        private int type = 1;

        private ClientDto _patient;

        protected override void RefreshView()
        {

        }

        public ClientDto Patient
        {
            get
            {
                return _patient;
            }
            set
            {
                // Changing the customer also re-raises PatientStr and CanSubmit, since both are
                // derived from it.
                _patient = value;
                NotifyOfPropertyChange(() => Patient);
                NotifyOfPropertyChange(() => PatientStr);
                NotifyOfPropertyChange(() => CanSubmit);
            }
        }

        public string PatientStr
        {
            get
            {
                if (Patient != null)
                {
                    return Patient.NameNoAndCredits;
                }
                return "";
            }
        }

        /// <summary>
        /// Shows the search dialog modally. Unless it was cancelled, it reloads the chosen customer
        /// by id through a FindById event and sets Patient to the returned record.
        /// </summary>
        public void OpenPatientSearchView()
        {
            WaitCursor.Show();

            PatientSearchViewModel dialog = new PatientSearchViewModel();

            // The window manager takes its settings as a dynamic object; only the startup location
            // is set here.
            dynamic windowSetting = new System.Dynamic.ExpandoObject();
            windowSetting.WindowStartupLocation = WindowStartupLocation.CenterScreen;

            AppContext.Instance.windowManager.ShowDialog(dialog, null, windowSetting);

            if (!dialog.IsCancelled)
            {
                WaitCursor.Show();

                var result = (CustEventResult)new EventDispatcher().Dispatch(new CustEvent(CustEvent.FindById) { CustId = dialog.SelectedPatient.Id });

                ClientDto selectedAccount = result.Client;
                this.Patient = selectedAccount;
            }
        }

        public override string DisplayName
        {
            get
            {
                return _displayName;
            }

            set
            {
                _displayName = value;
            }
        }

        public BindableCollection<PaymentMethodDtoModel> Types
        {
            get
            {
                return types;
            }

            set
            {
                types = value;
                NotifyOfPropertyChange(() => Types);
            }
        }

        public PaymentMethodDtoModel SelectedType
        {
            get
            {
                return selectedType;
            }

            set
            {
                selectedType = value;
                NotifyOfPropertyChange(() => SelectedType);
            }
        }

        decimal _payingAmount;
        public decimal PayingAmount
        {
            get
            {
                return _payingAmount;
            }
            set
            {
                // Every assigned amount passes through AppUtil.decimalToCurrency before it is
                // stored, checked or sent.
                _payingAmount = AppUtil.decimalToCurrency(value);
                NotifyOfPropertyChange(() => PayingAmount);
                NotifyOfPropertyChange(() => CanSubmit);
            }
        }
        string _labelAmount;
        public string LabelAmount
        {
            get
            {
                return _labelAmount;
            }
            set
            {
                _labelAmount = value;

            }
        }

        string _paymentNote;
        public string PaymentNote
        {
            get
            {
                return _paymentNote;
            }
            set
            {
                _paymentNote = value;
                NotifyOfPropertyChange(() => PaymentNote);
            }
        }

        /// <summary>
        /// Matches on the method's Name. It returns null while no list is loaded and falls back to
        /// the first entry when nothing matches.
        /// </summary>
        private PaymentMethodDtoModel findPayType(String code)
        {
            if(types == null)
            {
                return null;
            }
            foreach (PaymentMethodDtoModel t in types)
            {
                if (t.Data.Name.Equals(code))
                {

                    return t;
                }
            }
            return types[0];
        }

        /// <summary>
        /// Fills Types and SelectedType, which DoSave reads, so it has to run before a save. When
        /// the load is not successful, nothing changes, and the default title and mode 1 remain.
        /// </summary>
        public void PrepareData(int type)
        {
            PaymentEventResult result = new EventDispatcher().Dispatch(new PaymentEvent(PaymentEvent.LoadPaymentMethods)) as PaymentEventResult;

            if(result.Success)
            {
                BindableCollection<PaymentMethodDtoModel> ts = new BindableCollection<PaymentMethodDtoModel>();

                foreach(var t in result.PaymentMethods)
                {
                    if (t.IsEnabled)
                    {
                        // Methods whose AssoTo equals the COMBO in-store type are left out even
                        // when enabled.
                        if (!InStoreType.COMBO.ToString().Equals(t.AssoTo))
                        {
                            var pm = new PaymentMethodDtoModel { Data = t };
                            ts.Add(pm);
                        }
                    }

                }
                Types = ts;
                // The first remaining method is preselected.
                SelectedType = ts[0];
                if(type == 1)
                {
                    DisplayName = "顾客充值";
                    LabelAmount = "充值金额($)";
                } else
                {
                    DisplayName = "充值退款";
                    LabelAmount = "退款金额($)";
                }
                this.type = type;
            }

        }

        /// <summary>
        /// The checks run in order: an existing transaction ends the call silently, then come the
        /// mode's permission, the customer, the amount and, for refunds, the available credit. Each
        /// failure shows a message and returns before anything is dispatched.
        /// </summary>
        public void DoSave()
        {
            if (this.Transaction != null)
            {
                return;
            }
            if(type == 1 && !HasPermission(Permission.InstoreRecharge))
            {
                PopUpUtil.AccessDeny(Permission.InstoreRecharge);
                return;
            }

            if (type == -1 && !HasPermission(Permission.InstoreRefund))
            {
                PopUpUtil.AccessDeny(Permission.InstoreRefund);
                return;
            }

            if (Patient == null)
            {
                PopUpUtil.Error("请选择顾客");
                return;
            }
            // Zero and negative amounts are rejected here as on the submit button, since the
            // Return key path reaches this method directly.
            if (PayingAmount <= 0)
            {
                PopUpUtil.Error("不能做零支付");
                return;
            }
            // Example: with 50.00 in credit, a refund of 60.00 stops here, while one of 50.00 goes
            // ahead.
            if(type == -1 && PayingAmount > Patient.InStoreCredit)
            {
                PopUpUtil.Error("退款额不能大于可用余额");
                return;
            }
            WaitCursor.Show();

            PaymentDto payment = new PaymentDto();
            payment.AccountId = Patient.Id;
            payment.Amount = this.PayingAmount * type;
            payment.Note = PaymentNote;
            payment.TransactionDate = DateTime.Now;

           
            // The event carries the signed amount, so a refund of 20.00 is sent as -20.00. It also
            // carries the selected method's Name as PayType and the current user's vendor id.
            PaymentEventResult result = new EventDispatcher().Dispatch(new PaymentEvent(PaymentEvent.ChargeCredits)
            {
                AccountId = Patient.Id,
                Amount = this.PayingAmount * type,
                PayType = SelectedType.Data.Name,
                Note = PaymentNote,
                VenderId = CurrentUser.Vender.Id 
            }) as PaymentEventResult;

            // On failure Transaction stays null, so the operator can correct the input and try
            // again.
            if (!result.Success)
            {
                PopUpUtil.Error(result.Msg);
                return;
            }
            // Through the setter, this turns CanSubmit off and CanPrintTransaction on. It also
            // makes any later DoSave call return at once.
            this.Transaction = result.InStoreTransaction;
   

            // Reloads the customer on the UI dispatcher from a background task so the shown credit
            // reflects the new balance. The success message below is not ordered against this
            // reload.
            Task.Factory.StartNew(() => { Application.Current.Dispatcher.Invoke(() => {

                var patientresult = new EventDispatcher().Dispatch(new CustEvent(CustEvent.FindById) { CustId = Patient.Id })  as CustEventResult;

                ClientDto selectedAccount = patientresult.Client;
                this.Patient = selectedAccount;
            }); });


            PopUpUtil.Info("操作成功");

        }

        InStoreTransactionDto _transaction;
        public InStoreTransactionDto Transaction
        {
            get
            {
                return _transaction;
            }
            set
            {
                _transaction = value;
                NotifyOfPropertyChange(() => Transaction);
                NotifyOfPropertyChange(() => CanPrintTransaction);
                NotifyOfPropertyChange(() => CanSubmit);
            }
        }
        /// <summary>
        /// Closes the dialog through Caliburn.Micro's TryClose.
        /// </summary>
        public void DoCancel()
        {

            TryClose();

        }
        /// <summary>
        /// Escape closes the dialog and Return attempts a save; both act on key release.
        /// </summary>
        public void PreviewKeyUp(KeyEventArgs e)
        {
            if (e.Key.Equals(System.Windows.Input.Key.Escape))
            {
                DoCancel();
            }
            if (e.Key.Equals(System.Windows.Input.Key.Return))
            {
                DoSave();
            }
        }
        /// <summary>
        /// Becomes true only after a successful save has stored a transaction.
        /// </summary>
        public bool CanPrintTransaction
        {
            get
            {
                return _transaction != null;
            }
        }

        /// <summary>
        /// Re-evaluated whenever Patient, PayingAmount or Transaction raises a change. It is true
        /// only while a customer and a positive amount are set and no transaction has been recorded
        /// yet.
        /// </summary>
        public bool CanSubmit
        {
            get
            {
                return Patient != null && PayingAmount > 0 && this.Transaction == null;
            }
        }

        /// <summary>
        /// Fetches the transaction's customer again for the name and number. It then fills a simple
        /// PDF with the balance before, the amount and the balance after, and hands it to
        /// FileUtil.OpenPdfUsingSystem. On a failed lookup it shows the message and builds nothing.
        /// </summary>
        public void PrintRecepit()
        {
            var pdf = new SimplyMsgPdf();
            CustEventResult rs = new EventDispatcher().Dispatch(new CustEvent(CustEvent.FindById) { CustId = _transaction.CustId }) as CustEventResult;


            if (!rs.Success)
            {
                PopUpUtil.Error(rs.Msg);
                return;
            }

            // The wording follows the mode; only the refund branch sets a FileName.
            if (type == 1)
            {
                pdf.Title = "店内金额充值记录 顾客： " + rs.Client.NameAndNo;
                pdf.Msg = DateTime.Now.ToString() + "\r\n充值前余额： " + StrUtil.ToCurrency(Transaction.AmountBefore) + "\r\n充值金额： " + StrUtil.ToCurrency(Transaction.Amount) + "\r\n 当前余额： " + StrUtil.ToCurrency(Transaction.AmountAfter);
            } else
            {
                pdf.FileName = "refund_tran_";
                pdf.Title = "店内金额退款记录 顾客： " + rs.Client.NameAndNo;
                // The amount is multiplied by -1 for printing, so a stored -20.00 would print as
                // 20.00.
                pdf.Msg = DateTime.Now.ToString() + "\r\n退款前余额： " + StrUtil.ToCurrency(Transaction.AmountBefore) + "\r\n退款金额： " + StrUtil.ToCurrency(Transaction.Amount * -1) + "\r\n 当前余额： " + StrUtil.ToCurrency(Transaction.AmountAfter);

            }

            FileUtil.OpenPdfUsingSystem(pdf.ToPdf());
        }
     
    }
}
