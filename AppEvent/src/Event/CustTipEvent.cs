/*
 * Describes one customer-tip query, either Search or FindByInvoice. The fields carry a date range
 * and employee, customer or invoice ids. Fault and success map to CustTipEventResult, and
 * getSyncEvents lists no event names.
 */
using System;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event {
   [System.Serializable]
   public class CustTipEvent : BaseEvent<CustTipEvent> {
      /// <summary>
      /// The value is the class name, a dot, then the operation.
      /// </summary>
      public static string Search = "CustTipEvent.Search";
      public static string FindByInvoice = "CustTipEvent.FindByInvoice";
      /// <summary>
      /// Start and End are non-nullable, so an unset bound reads as DateTime.MinValue, not null.
      /// </summary>
      public DateTime Start;
      public DateTime End;
      public string EmployeeId;
      public string CustId;
      public string InvoiceId;
      public CustTipEvent() {
      }

      public CustTipEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new CustTipEventResult(CustTipEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new CustTipEventResult(CustTipEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
