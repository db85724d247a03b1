/*
 * Describes one work-absence request: merge, delete, find or search. The fields carry the absence
 * object, its id, location and resource ids, an optional date range and a reason. The overrides
 * return WorkAbsenseEventResult for fault or success, and getSyncEvents lists no event names.
 */
using System;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
   [System.Serializable]
   public class WorkAbsenseEvent : BaseEvent<WorkAbsenseEvent>
   {
      public static string Merge = "WorkAbsenseEvent.Merge";
      public static string DeleteById = "WorkAbsenseEvent.DeleteById";
      public static string FindById = "WorkAbsenseEvent.FindById";
      public static string Search = "WorkAbsenseEvent.Search";

      public WorkAbsenseDto WorkAbsense;
      public string WorkAbsenseId;
      public string LocationId;
      public string ResourceId;
      
      /// <summary>
      /// Nullable, so an unset bound arrives as null, not DateTime.MinValue.
      /// </summary>
      public DateTime? Start;
      public DateTime? End;
      /// <summary>
      /// Free text that stays null unless set.
      /// </summary>
      public string reason;

      public WorkAbsenseEvent()
      {

      }

      public WorkAbsenseEvent(string eventName) : base(eventName)
      {
      }

      public override IEventResult FaultResult()
      {
         // Builds a new result marked with WorkAbsenseEventResult.Fault.
         return new WorkAbsenseEventResult(WorkAbsenseEventResult.Fault);
      }

      public override IEventResult SuccessResult()
      {
         return new WorkAbsenseEventResult(WorkAbsenseEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
