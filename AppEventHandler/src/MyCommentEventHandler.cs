/*
 * Passes comment events to MyCommentService and returns one MyCommentEventResult, which only the
 * item read fills.
 */
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Comments on items: save one, and list those on an item.
    /// </summary>
    public class MyCommentEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public MyCommentService commentService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            MyCommentEvent e = Event as MyCommentEvent;
            MyCommentEventResult result = new MyCommentEventResult(EventResult.Result);

            if (Event.getName().Equals(MyCommentEvent.Merge))
            {
                // The comment is handed over as sent, with the operator, and the result stays
                // empty.
                commentService.Merge(e.myComment, e.Op);
            }

            if (Event.getName().Equals(MyCommentEvent.GetByItemId))
            {
                // The list is whatever FindByItemId returns, with no further filtering here.
                result.myComments = commentService.FindByItemId(e.ItemId);
            }

            return result;
        }
    }
}
