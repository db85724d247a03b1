/*
 * Carries service operations: merge, find, find all, find available by owner and delete. The
 * inputs are a ServiceDto and an Id. getSyncEvents names only Merge and Delete, leaving the three
 * find operations out.
 */
using RemoteAppEvent.Result;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class MyServEvent : BaseEvent<MyServEvent>
    {
        public static string Merge = "MyServEvent.Merge";
        public static string FindAvailByOwner = "MyServEvent.FindAvailByOwner";
        public static string FindAll = "MyServEvent.FindAll";
        public static string Find = "MyServEvent.Find";
        public static string Delete = "MyServEvent.Delete";


        public ServiceDto Service { get; set; }
        public string Id { get; set; }

        public MyServEvent(string eventName) : base(eventName)
        {

        }

        public MyServEvent() : base()
        {

        }
        public override IEventResult FaultResult()
        {
            // Only _name is set, to MyServEventResult.Fault, which separates it from the bare
            // result SuccessResult returns.
            return new MyServEventResult() { _name = MyServEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new MyServEventResult();
        }

        public override string[] getSyncEvents()
        {
            // Merge and Delete here are this class's own static strings, "MyServEvent.Merge" and
            // "MyServEvent.Delete".
            return new string[] {Merge,Delete};
        }
    }
}
