/*
 * Carries a service request: merging or deleting a ServiceDto, or finding services by vendor, by
 * category or by id. Results come back as MyServEventResult, and getSyncEvents returns the two
 * write operations, Merge and Delete.
 */
using System;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class MyServEvent : BaseEvent<MyServEvent>
    {
        public static String Merge = "MyServEvent.Merge";
        public static String FindAvailByVender = "MyServEvent.FindAvailByVender";
        public static String FindAll = "MyServEvent.FindAll";
        public static String FindByCatId = "MyServEvent.FindByCatId";
        public static String Find = "MyServEvent.Find";
        public static String Delete = "MyServEvent.Delete";

        public string VenderId;
        public string CatId;
        public ServiceDto Service;
        /// <summary>
        /// Id and the ServiceDto in Service are separate inputs, and nothing in this class keeps
        /// them in step.
        /// </summary>
        public string Id;

        public MyServEvent()
        {
        }

        public MyServEvent(String eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new MyServEventResult(MyServEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new MyServEventResult(MyServEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            return new[] {Merge, Delete};
        }
    }
}
