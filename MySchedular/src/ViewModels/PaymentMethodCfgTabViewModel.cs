/*
 * Edits the list of payment methods as a bindable collection of models that wrap DTOs. LoadData
 * fetches the list through the event dispatcher and replaces the collection. DoAdd and DoRemove
 * change the collection only in memory and move the selection, and SaveData sends every entry back
 * in one update event. PaymentMethods is null until LoadData succeeds, so the other actions need
 * it to have run first.
 */
using AppEvent.Event;
using AppEvent.Result;
using AppResource;
using Caliburn.Micro;
using MySchedular.Other;
using MySchedular.Util;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace MySchedular.ViewModels {
    [Export(typeof(PaymentMethodCfgTabViewModel))]
    public class PaymentMethodCfgTabViewModel : PropertyChangedBase {
        private BindableCollection<PaymentMethodDtoModel> _paymentMethods;
        private PaymentMethodDtoModel _selectedPaymentMethod;

        public BindableCollection<PaymentMethodDtoModel> PaymentMethods {
            get { return _paymentMethods; }
            set {
                _paymentMethods = value;
                NotifyOfPropertyChange(() => PaymentMethods);
            }
        }

        public PaymentMethodDtoModel SelectedPaymentMethod {
            get { return _selectedPaymentMethod; }
            set {
                _selectedPaymentMethod = value;
                NotifyOfPropertyChange(() => SelectedPaymentMethod);
            }
        }

        public void DoAdd() {
            // A new entry starts with the default name from resources, receiving switched on and
            // an opaque white background, and is selected at once so it can be edited.
            PaymentMethodDtoModel m = new PaymentMethodDtoModel() { Data = new Dto.PaymentMethodDto() { Name = SchedulerResource.C_NewName, DoReceive = true, BkColor = "#FFFFFFFF" } };
            PaymentMethods.Add(m);
            SelectedPaymentMethod = m;
            NotifyOfPropertyChange(() => PaymentMethods);
        }

        public void DoRemove() {
            if (SelectedPaymentMethod != null) {
	            int i = 0;
	            for (i = 0; i < PaymentMethods.Count; i++) {
                    // Entries are matched by Data.Id, so the first entry with the selected entry's
                    // Id is removed.
                    if (PaymentMethods[i].Data.Id.Equals(SelectedPaymentMethod.Data.Id)) {
                        PaymentMethods.RemoveAt(i);
                        // Selection moves to the entry now at the same index, or to the new last
                        // one. With three entries, removing index 2 leaves two and selects index
                        // 1; removing the only entry gives -1 and clears the selection.
                        if (i >= PaymentMethods.Count)
                            i = PaymentMethods.Count - 1;
                        SelectedPaymentMethod = (i >= 0) ? PaymentMethods[i] : null;
                        break;
                    }
                }
            }
            NotifyOfPropertyChange(() => PaymentMethods);
        }

        public void SaveData() {
            MySchedular.Util.WaitCursor.Show();
            List<Dto.PaymentMethodDto> list = new List<Dto.PaymentMethodDto>(); 
            foreach (PaymentMethodDtoModel method in PaymentMethods) {
                // Each entry is marked enabled before sending, so the saved list carries IsEnabled
                // true for all of them.
                method.Data.IsEnabled = true;
                list.Add(method.Data);
            }

            PaymentEventResult saveResult = (PaymentEventResult)MySchedular.Util.EventDispatcher.Instance.Dispatch(new PaymentEvent(PaymentEvent.UpdatePaymentMethods) { PaymentMethods = list }, null);
            if (!saveResult.Success) {
                MySchedular.Util.PopUpUtil.Error(saveResult.Msg);
                // On failure, nothing happens after the error popup, and the view keeps the
                // unsaved edits.
                return;
            }

            MySchedular.Util.PopUpUtil.Info(SchedulerResource.Msg_C_SettingIsSaved); 
        }

        public void LoadData() {
            MySchedular.Util.WaitCursor.Show();
            PaymentEventResult saveResult = (PaymentEventResult)MySchedular.Util.EventDispatcher.Instance.Dispatch(new PaymentEvent(PaymentEvent.LoadPaymentMethods), null);
            if (!saveResult.Success) {
                MySchedular.Util.PopUpUtil.Error(saveResult.Msg);
                return;
            }

            // A new collection replaces the old one, so the property notification rebinds the
            // view; the previous selection is not part of the new collection.
            PaymentMethods = new BindableCollection<PaymentMethodDtoModel>();
            foreach (Dto.PaymentMethodDto dto in saveResult.PaymentMethods) {
                PaymentMethods.Add(new PaymentMethodDtoModel() { Data = dto });
            }
        } 
    }
}
