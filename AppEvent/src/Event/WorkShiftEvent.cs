/*
 * Describes one work-shift request: merge, fixed merge, delete, find, search or batch remove. The
 * fields carry the shift object, shift, location and resource ids, an optional date range and a
 * list of time spans. The overrides return WorkShiftEventResult for fault or success, and
 * getSyncEvents lists no event names.
 */
using System;
using System.Collections.Generic;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
   [System.Serializable]
   public class WorkShiftEvent : BaseEvent<WorkShiftEvent>
   {
      public static string Merge = "WorkShiftEvent.Merge";
      public static string MergeFixed = "WorkShiftEvent.MergeFixed";
      public static string DeleteById = "WorkShiftEvent.DeleteById";
      public static string FindById = "WorkShiftEvent.FindById";
      public static string Search = "WorkShiftEvent.Search";
      public static string Find = "WorkShiftEvent.Find";
      public static string BatchRemove = "WorkShiftEvent.BatchRemove";

      public WorkShiftDto WorkShift;
      public string WorkShiftId;
      public string LocationId;
      public string ResourceId;
      
      /// <summary>
      /// Nullable bounds; null means the sender gave no date.
      /// </summary>
      public DateTime? Start;
      public DateTime? End;

      /// <summary>
      /// An auto-property that neither constructor sets, so it stays null until assigned and must
      /// be checked before it is enumerated.
      /// </summary>
      public List<TimeSpanInfoDto> TimeSpans { get; set; }

      public WorkShiftEvent()
      {

      }

      public WorkShiftEvent(string eventName) : base(eventName)
      {
      }

      public override IEventResult FaultResult()
      {
         return new WorkShiftEventResult(WorkShiftEventResult.Fault);
      }

      public override IEventResult SuccessResult()
      {
         // Builds a new result marked with WorkShiftEventResult.Result.
         return new WorkShiftEventResult(WorkShiftEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
