/*
 * Describes one review request: the static strings name approve, deny, lookup, list, send and
 * cancel operations. The fields carry review, reviewer, item and sender ids, text, PageCriteria
 * and an int status. The overrides return ReviewEventResult for fault or success, and
 * getSyncEvents lists no event names.
 */
using AppEvent.Result;
using Common;

namespace AppEvent.Event
{
   [System.Serializable]
   public class ReviewEvent : BaseEvent<ReviewEvent>
   {
      public static string ApproveReview = "ReviewEvent.ApproveReview";
      public static string DenyReview = "ReviewEvent.DenyReview";
      public static string GetReviewByItemId = "ReviewEvent.GetReviewByItemId";
      public static string GetReviewById = "ReviewEvent.GetReviewById";
      public static string GetAllReviews = "ReviewEvent.GetAllReviews";
      public static string GetList = "ReviewEvent.GetList";
      public static string SendItemForReview = "ReviewEvent.SendItemForReview";
      public static string CancelReviewByItemId = "ReviewEvent.CancelReviewByItemId";
      public string ReviewId;
      public string ReviewerId;
      /// <summary>
      /// Held apart from ReviewerId, so a handler may read either one.
      /// </summary>
      public string ReviewedBy;
      public string Comment;
      public string ItemId;
      public string ReviewTitle;
      public PageCriteria criteria;
      /// <summary>
      /// An int that defaults to 0, so an unset status still reaches handlers as 0.
      /// </summary>
      public int status;
      public string clientName;
      public string SendById;

      public ReviewEvent() {
      }

      /// <summary>
      /// Passes the operation name to the base constructor; every field keeps its default until it
      /// is assigned.
      /// </summary>
      public ReviewEvent(string eventName) : base(eventName) {
      }

      public override IEventResult FaultResult() {
         return new ReviewEventResult(ReviewEventResult.Fault);
      }


      public override IEventResult SuccessResult() {
         return new ReviewEventResult(ReviewEventResult.Result);
      }

      public override string[] getSyncEvents()
      {
         return new string[] { };
      }
   }
}
