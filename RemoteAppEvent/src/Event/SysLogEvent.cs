/*
 * Carries a system-log request with only paging criteria and a vender id. It declares no static
 * operation names of its own.
 */
using Common;
using RemoteAppEvent.Result;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class SysLogEvent : BaseEvent<SysLogEvent>
    {
        public PageCriteria  criteria { get; set; }
        public string venderId { get; set; }
  
        public SysLogEvent(string eventName) : base(eventName)
        {

        }

        public SysLogEvent() : base()
        {

        }
        public override IEventResult FaultResult()
        {
            // Only _name is set, to SysLogEventResult.Fault, which separates it from the bare
            // success result.
            return new SysLogEventResult() { _name = SysLogEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new SysLogEventResult();
        }

        public override string[] getSyncEvents()
        {
            //possibly no need local save
            return new string[] { };
        }
    }
}
