/*
 * Describes one treatment-request operation: merge, delete, fetch, confirm, reject, finish or
 * search. The fields carry the request object, item, receiver and customer ids, text, and an
 * optional date range. The overrides return TreatRequestEventResult for fault or success, and
 * getSyncEvents lists no event names.
 */
using System;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event {
   [System.Serializable]
   public class TreatRequestEvent : BaseEvent<TreatRequestEvent> {
      public static string Merge = "TreatRequestEvent.Merge";
      public static string DeleteById = "TreatRequestEvent.DeleteById";
      public static string GetById = "TreatRequestEvent.GetById";
      public static string GetCompleteById = "TreatRequestEvent.GetCompleteById";
      public static string GetByReceiver = "TreatRequestEvent.GetByReceiver";
      public static string Confirm = "TreatRequestEvent.Confirm";
      public static string Reject = "TreatRequestEvent.Reject";
      public static string Finish = "TreatRequestEvent.Finish";
      public static string Search = "TreatRequestEvent.Search";

      /// <summary>
      /// The full request object, used when Merge sends a whole record rather than an id.
      /// </summary>
      public TreatRequestDto Item;
      public string OtherInfo;
      public string ItemId;
      public string ReceiverId;
      public string Comment;
      
      public string CustId;
      
      /// <summary>
      /// Nullable dates, so an unset bound is null rather than DateTime.MinValue, unlike the
      /// non-nullable dates in CustTipEvent.
      /// </summary>
      public DateTime? StartDate;
      public DateTime? EndDate;
   
      public TreatRequestEvent()
      {

      }

      public TreatRequestEvent(string eventName) : base(eventName)
      {
      }

      public override IEventResult FaultResult()
      {
         // Builds a new result marked with TreatRequestEventResult.Fault.
         return new TreatRequestEventResult(TreatRequestEventResult.Fault);
      }

      public override IEventResult SuccessResult()
      {
         return new TreatRequestEventResult(TreatRequestEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
