/*
 * Describes one card-definition request: the static strings name the operations, and Skip, Id and
 * Dto hold the input an operation reads. The overrides supply the matching CardDefEventResult for
 * fault or success, and getSyncEvents lists no event names.
 */
using AppEvent.Result;
using Dto;

namespace AppEvent.Event {
   [System.Serializable]
   public class CardDefEvent : BaseEvent<CardDefEvent> {
      /// <summary>
      /// These are plain public static fields, not constants, so code that matches on them compares
      /// against whatever value they hold at that moment.
      /// </summary>
      public static string ListAll = "CardDefEvent.ListAll";
      public static string GetList = "CardDefEvent.GetList";
      public static string GetById = "CardDefEvent.GetById";
      public static string DeleteById = "CardDefEvent.DeleteById";
      public static string Enable = "CardDefEvent.Enable";
      public static string Disable = "CardDefEvent.Disable";
      public static string Create = "CardDefEvent.Create";
      public static string Update = "CardDefEvent.Update";
      /// <summary>
      /// An int that stays 0 unless the sender sets it.
      /// </summary>
      public int Skip;
      public string Id;
      public CardDefDto Dto;
      public CardDefEvent() {
      }

      /// <summary>
      /// Passes the operation name, normally one of the static strings above, to the base
      /// constructor.
      /// </summary>
      public CardDefEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new CardDefEventResult(CardDefEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new CardDefEventResult(CardDefEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         // Builds a new empty array on every call, so callers never share or change one instance.
         return new string[] { };
      }
   }
}
