/*
 * Describes one request for the shared task operations named by the static strings. TaskId and
 * days carry the input. The overrides return CommonEventResult instances for fault or success, and
 * getSyncEvents lists no event names.
 */
using AppEvent.Result;
using Dto;

namespace AppEvent.Event {
   [System.Serializable]
   public class CommonEvent : BaseEvent<CommonEvent> {
      public static string GetPendingPointTasks = "CommonEvent.GetPendingPointTasks";
      public static string GetPointTasksToProcess = "CommonEvent.GetPointTasksToProcess";
      public static string ProcessPointTask = "CommonEvent.ProcessPointTask";
      public static string ProcessPointTasks = "CommonEvent.ProcessPointTasks";
      public static string ProcessNotifyApptAdvance = "CommonEvent.ProcessNotifyApptAdvance";

      public string TaskId;
      /// <summary>
      /// An int, so an event that never sets it carries 0 rather than a missing value.
      /// </summary>
      public int days;

      public CommonEvent() {
      }

      public CommonEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         // Builds a new result object on every call, marked with CommonEventResult.Fault.
         return new CommonEventResult(CommonEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new CommonEventResult(CommonEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
