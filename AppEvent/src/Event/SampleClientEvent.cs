/*
 * Describes one sample-client request, named by a static string. It is keyed only by clientId. The
 * overrides return SampleClientEventResult for fault or success, and getSyncEvents lists no event
 * names.
 */
using AppEvent.Result;
using Common;
using Dto;

namespace AppEvent.Event {
   /// <summary>
   /// The class has no Serializable attribute, while most event classes next to it carry one.
   /// </summary>
   public class SampleClientEvent : BaseEvent<SampleClientEvent>{
      public static string GetByClientId = "SampleClientEvent.GetByClientId";
      public static string GetList = "SampleClientEvent.GetList";
      public static string GetObjectList = "SampleClientEvent.GetObjectList";
      public static string Create = "SampleClientEvent.Create";
      public static string Delete = "SampleClientEvent.Delete";
      /// <summary>
      /// The only payload field; it stays null unless set.
      /// </summary>
      public string clientId;
      
      public SampleClientEvent() {
      }

      public SampleClientEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new SampleClientEventResult(SampleClientEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new SampleClientEventResult(SampleClientEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
