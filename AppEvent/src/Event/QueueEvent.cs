/*
 * Describes a queue request, GetQueueInfo or ProcessAppJob. JobCfgId is its only payload field.
 * The overrides return QueueEventResult for fault or success, and getSyncEvents lists no event
 * names.
 */
using AppEvent.Result;
using Dto;

namespace AppEvent.Event {
   [System.Serializable]
   public class QueueEvent : BaseEvent<QueueEvent> {
      public static string GetQueueInfo = "QueueEvent.GetQueueInfo";
      public static string ProcessAppJob = "QueueEvent.ProcessAppJob";
      /// <summary>
      /// Null when the parameterless constructor is used and nothing sets it.
      /// </summary>
      public string JobCfgId;

      public QueueEvent() {
      }

      public QueueEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new QueueEventResult(QueueEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new QueueEventResult(QueueEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
