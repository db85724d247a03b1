/*
 * Describes one task request: the static strings name operations to create, update, find, assign,
 * start, finish and cancel tasks. The fields carry a task object, a task id, an account id, a Skip
 * offset, a vender id and a comment. The overrides return MyTaskEventResult for fault or success,
 * and getSyncEvents lists no event names.
 */
using AppEvent.Result;
using Dto;

namespace AppEvent.Event {
   [System.Serializable]
   public class MyTaskEvent : BaseEvent<MyTaskEvent> {
      public static string Create = "MyTaskEvent.Create";
      public static string Update = "MyTaskEvent.Update";
      public static string FindById = "MyTaskEvent.FindById";
      public static string FindMyToDoTask = "MyTaskEvent.FindMyToDoTask";
      public static string FindMyTask = "MyTaskEvent.FindMyTask";
      public static string FindByVenderId = "MyTaskEvent.FindByVenderId";
      public static string FindNewByVenderId = "MyTaskEvent.FindNewByVenderId";
      public static string FindNewNotAssignedByVenderId = "MyTaskEvent.FindNewNotAssignedByVenderId";
      public static string AssignTask = "MyTaskEvent.AssignTask";
      public static string TaskInProgress = "MyTaskEvent.TaskInProgress";
      public static string FinishTask = "MyTaskEvent.FinishTask";
      public static string CancelTask = "MyTaskEvent.CancelTask";
      /// <summary>
      /// The full task object, for operations that send the whole task.
      /// </summary>
      public MyTaskDto dto;
      public string Id;
      public string AccountId;
      /// <summary>
      /// An int that defaults to 0, so a query that does not set it starts at 0.
      /// </summary>
      public int Skip;
      public string VenderId;
      /// <summary>
      /// Free text that stays null unless the sender supplies it.
      /// </summary>
      public string comment;
      public MyTaskEvent() {
      }

      public MyTaskEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new MyTaskEventResult(MyTaskEventResult.Fault);
      }


      /// <summary>
      /// Builds a new result marked with MyTaskEventResult.Result.
      /// </summary>
      public override IEventResult SuccessResult() {
         return new MyTaskEventResult(MyTaskEventResult.Result);
      }
      
      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
