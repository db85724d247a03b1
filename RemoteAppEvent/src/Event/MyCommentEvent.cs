/*
 * Carries comment operations: get by id, list by client, create, update, merge, delete and get by
 * item. One instance holds the client, comment and item ids, a MyCommentDto and PageCriteria
 * paging input that these operations read. getSyncEvents lists none of its names.
 */
using Common;
using RemoteAppEvent.Result;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class MyCommentEvent : BaseEvent<MyCommentEvent>
    {
        public static string GetById = "MyCommentEvent.GetById";
        public static string GetListByClient = "MyCommentEvent.GetListByClient";
        public static string Create = "MyCommentEvent.Create";
        public static string Update = "MyCommentEvent.Update";
        public static string Merge = "MyCommentEvent.Merge";
        public static string Delete = "MyCommentEvent.Delete";
        public static string GetByItemId = "MyCommentEvent.GetByItemId";

        public string clientId { get; set; }
        public string commentId { get; set; }
        public MyCommentDto myComment { get; set; }
        public PageCriteria criteria { get; set; }
        public string ItemId { get; set; }

        public MyCommentEvent(string eventName) : base(eventName)
        {

        }

        public MyCommentEvent() : base()
        {

        }
        public override IEventResult FaultResult()
        {
            // Sets only _name, to MyCommentEventResult.Fault, which is all that separates it from
            // the bare result SuccessResult returns.
            return new MyCommentEventResult() { _name = MyCommentEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new MyCommentEventResult();
        }

        public override string[] getSyncEvents()
        {
            //possibly no need local save
            return new string[] { };
        }
    }
}
