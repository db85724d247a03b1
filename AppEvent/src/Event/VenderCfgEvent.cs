/*
 * Describes one vender-configuration request: list, fetch, delete, merge or get the master entry.
 * ItemId and Item carry the input. The overrides return VenderCfgEventResult for fault or success,
 * and getSyncEvents lists no event names.
 */
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
   [System.Serializable]
   public class VenderCfgEvent : BaseEvent<VenderCfgEvent>
   {
      public static string GetAll = "VenderCfgEvent.GetAll";
      public static string GetItemById = "VenderCfgEvent.GetItemById";
      public static string DeleteById = "VenderCfgEvent.DeleteById";
      public static string MergeItem = "VenderCfgEvent.MergeItem";
      public static string GetMaster = "VenderCfgEvent.GetMaster";
      public string ItemId;
      /// <summary>
      /// The whole configuration object for MergeItem; ItemId alone serves the id-keyed operations.
      /// </summary>
      public VenderCfgDto Item;
      public VenderCfgEvent() {
      }

      public VenderCfgEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new VenderCfgEventResult(VenderCfgEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new VenderCfgEventResult(VenderCfgEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
