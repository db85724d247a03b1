/*
 * Describes one category request: the static strings name the operations, and the public fields
 * carry the category type, parent, item, entity and id list that a given operation reads. Fault
 * and success results are CatEventResult instances, and getSyncEvents lists no event names.
 */
using System.Collections.Generic;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event {
   [System.Serializable]
   public class CatEvent : BaseEvent<CatEvent> {
      public static string GetByCatType = "CatEvent.GetByCatType";
      /// <summary>
      /// The string value reads "GetByCateTypeAndParentId", exactly as the field name does, so
      /// handlers must match that spelling.
      /// </summary>
      public static string GetByCateTypeAndParentId = "CatEvent.GetByCateTypeAndParentId";
      public static string SaveOrUpdate = "CatEvent.SaveOrUpdate";
      public static string GetCatItemById = "CatEvent.GetCatItemById";
      public static string GetCatByEntity = "CatEvent.GetCatByEntity";
      public static string SetSingleCatByEntity = "CatEvent.SetSingleCatByEntity";
      public static string DeleteCatItemById = "CatEvent.DeleteCatItemById";
      public static string SetMultipleCatByEntity = "CatEvent.SetMultipleCatByEntity";
      public string CatType;
      public string ParentId;
      public CatItemDto CatItem;
      public string ItemId;
      public string EntityId;
      /// <summary>
      /// Left null by both constructors, so a reader must check for null before it enumerates the
      /// list.
      /// </summary>
      public IList<string> CatIdList;

      public CatEvent() {
      }

      /// <summary>
      /// Stores the operation name through the base constructor. Every payload field keeps its
      /// default until the caller sets it.
      /// </summary>
      public CatEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new CatEventResult(CatEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new CatEventResult(CatEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
