/*
 * Describes one invoice-info request, GetInfo or GetDto. It is keyed by an appointment,
 * sale-record or invoice id. The overrides return InvoiceInfoEventResult for fault or success, and
 * getSyncEvents lists no event names.
 */
using AppEvent.Result;

namespace AppEvent.Event
{
   [System.Serializable]
   public class InvoiceInfoEvent : BaseEvent<InvoiceInfoEvent>
   {
      public static string GetInfo = "InvoiceInfoEvent.GetInfo";
      public static string GetDto = "InvoiceInfoEvent.GetDto";

      /// <summary>
      /// All three ids are null until set; an operation reads only the ones it needs.
      /// </summary>
      public string ApptId;
      public string SaleRecordId;
      public string InvoiceId;

      public InvoiceInfoEvent()
      {
      }

      public InvoiceInfoEvent(string eventName) : base(eventName)
      {
      }

      public override IEventResult FaultResult()
      {
         return new InvoiceInfoEventResult(InvoiceInfoEventResult.Fault);
      }


      public override string[] getSyncEvents() {
         return new string[] {};
      }

      public override IEventResult SuccessResult() {
         return new InvoiceInfoEventResult(InvoiceInfoEventResult.Result);
      }
   }
}
