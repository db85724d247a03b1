/*
 * Describes one payment-signature request: GetList, ApplyCustSign or FindById. The fields carry
 * PageCriteria, a vender id, a payment id and signature bytes. The overrides return
 * PaymentSigEventResult for fault or success, and getSyncEvents lists no event names.
 */
using AppEvent.Result;
using Common;
using Dto;

namespace AppEvent.Event
{
   [System.Serializable]
   public class PaymentSigEvent : BaseEvent<PaymentSigEvent>
   {
      public static string GetList = "PaymentSigEvent.GetList";
      public static string ApplyCustSign = "PaymentSigEvent.ApplyCustSign";
      public static string FindById = "PaymentSigEvent.FindById";
      public PageCriteria criteria;
      public string venderId;
      public string PaymentId;
      /// <summary>
      /// Raw signature bytes that ApplyCustSign supplies; null until set.
      /// </summary>
      public byte[] CustSign;
      public PaymentSigEvent() {
      }

      public PaymentSigEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new PaymentSigEventResult(PaymentSigEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new PaymentSigEventResult(PaymentSigEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
