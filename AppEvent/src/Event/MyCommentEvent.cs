/*
 * Describes one comment request, named by a static string. It carries a client id, a comment id,
 * an item id, a comment object and PageCriteria for listing. The overrides return
 * MyCommentEventResult for fault or success, and getSyncEvents lists no event names.
 */
using AppEvent.Result;
using Common;
using Dto;

namespace AppEvent.Event
{
   [System.Serializable]
   public class MyCommentEvent : BaseEvent<MyCommentEvent>
   {
      public static string GetById = "MyCommentEvent.GetById";
      public static string GetListByClient = "MyCommentEvent.GetListByClient";
      public static string Create = "MyCommentEvent.Create";
      public static string Update = "MyCommentEvent.Update";
      public static string Merge = "MyCommentEvent.Merge";
      public static string Delete = "MyCommentEvent.Delete";
      public static string GetByItemId = "MyCommentEvent.GetByItemId";
      public string clientId;
      public string commentId;
      /// <summary>
      /// An auto-property, unlike the public fields next to it, so reflection-based code that reads
      /// only fields will not see it.
      /// </summary>
      public string ItemId { get; set; }
      public MyCommentDto myComment;
      /// <summary>
      /// Paging input from Common, read by list operations such as GetListByClient.
      /// </summary>
      public PageCriteria criteria;
      public MyCommentEvent() {
      }

      public MyCommentEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         // Builds a new result marked with MyCommentEventResult.Fault.
         return new MyCommentEventResult(MyCommentEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new MyCommentEventResult(MyCommentEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
