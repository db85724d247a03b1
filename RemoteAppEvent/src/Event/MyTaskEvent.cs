/*
 * Carries task operations: create and update, lookups by id, reference, vender and status, state
 * changes such as in progress, finish, cancel, remove and reopen, and paged search. One instance
 * holds every input any of these might read: a MyTaskDto, several ids, a comment, a task type, a
 * skip count and a page of strings. getSyncEvents lists none of the fifteen names.
 */
using RemoteAppEvent.Result;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class MyTaskEvent : BaseEvent<MyTaskEvent>
    {
        public static string Create = "MyTaskEvent.Create";
        public static string Update = "MyTaskEvent.Update";
        public static string FindById = "MyTaskEvent.FindById";
        public static string FindMyToDoTask = "MyTaskEvent.FindMyToDoTask";
        public static string FindMyTask = "MyTaskEvent.FindMyTask";
        public static string FindByRef = "MyTaskEvent.FindByRef";
        public static string FindByVenderId = "MyTaskEvent.FindByVenderId";
        public static string FindNewNotAssignedByVenderId = "MyTaskEvent.FindNewNotAssignedByVenderId";
        public static string FindProcessedTask = "MyTaskEvent.FindProcessedTask";
        public static string TaskInProgress = "MyTaskEvent.TaskInProgress";
        public static string FinishTask = "MyTaskEvent.FinishTask";
        public static string CancelTask = "MyTaskEvent.CancelTask";
        public static string RemoveTask = "MyTaskEvent.RemoveTask";
        public static string ReopenTask = "MyTaskEvent.ReopenTask";
        public static string SearchPagesItems = "MyTaskEvent.SearchPagesItems";

        public MyTaskDto dto { get; set; }
        public string Id { get; set; }
        public string AccountId { get; set; }
        /// <summary>
        /// Skip is an int, so an event that never sets it reads as 0.
        /// </summary>
        public int Skip { get; set; }

        public string RefId { get; set; }
        public string VenderId { get; set; }
        public string comment { get; set; }

        public string TaskType { get; set; }
        /// <summary>
        /// Page is a PagedItemListModel of plain strings, unlike the typed item pages that
        /// InvoiceEvent and PaymentEvent carry.
        /// </summary>
        public PagedItemListModel<string> Page { get; set; }

        public MyTaskEvent(string eventName) : base(eventName)
        {

        }

        public MyTaskEvent() : base()
        {

        }
        public override IEventResult FaultResult()
        {
            // Only _name is set, to MyTaskEventResult.Fault; SuccessResult returns the same type
            // with nothing set.
            return new MyTaskEventResult() { _name = MyTaskEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new MyTaskEventResult();
        }

        public override string[] getSyncEvents()
        {
            //possibly no need local save
            return new string[] { };
        }
    }
}
