/*
 * Carries a system-log request that reads either all entries or those tied to RefId. Results come
 * back as SysLogEventResult, and getSyncEvents returns an empty list.
 */
using System;
using AppEvent.Result;

namespace AppEvent.Event
{
    [Serializable]
    public class SysLogEvent : BaseEvent<SysLogEvent>
    {
        public static String GetByRefId = "SysLogEvent.GetByRefId";
        public static String GetAll = "SysLogEvent.GetAll";

        /// <summary>
        /// RefId is the only input field and is null until set.
        /// </summary>
        public string RefId { get; set; }

        public SysLogEvent()
        {
        }

        public SysLogEvent(String eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new SysLogEventResult(SysLogEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new SysLogEventResult(SysLogEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[] { };
        }
    }
}
