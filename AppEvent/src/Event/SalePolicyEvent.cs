/*
 * Describes one sale-policy request: list, fetch, enable, disable, delete or merge. It is keyed by
 * Id or carries a SalePolicyDto. The overrides return SalePolicyEventResult for fault or success,
 * and getSyncEvents lists no event names.
 */
using AppEvent.Result;
using Dto;

namespace AppEvent.Event {
   [System.Serializable]
   public class SalePolicyEvent : BaseEvent<SalePolicyEvent> {
      public static string GetAll = "SalePolicyEvent.GetAll";
      public static string GetById = "SalePolicyEvent.GetById";
      public static string Enable = "SalePolicyEvent.Enable";
      public static string Disable = "SalePolicyEvent.Disable";
      public static string Delete = "SalePolicyEvent.Delete";
      public static string Merge = "SalePolicyEvent.Merge";
      public string Id;
      /// <summary>
      /// Carries the whole policy, for Merge-style operations, while Id alone serves the other
      /// operations.
      /// </summary>
      public SalePolicyDto Dto;
      public SalePolicyEvent() {
      }

      public SalePolicyEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new SalePolicyEventResult(SalePolicyEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new SalePolicyEventResult(SalePolicyEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
