/*
 * Request event for the Login, Logout, Ping and Check names below, carrying AccountId and Pass.
 * FaultResult and SuccessResult both build an AccessEventResult and differ only in its _name, so a
 * caller reads Success to tell them apart. The empty sync list makes isAsync report true for every
 * name.
 */
using Common;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class AccessEvent : BaseEvent<AccessEvent>
    {
        public static String Login = "AccessEvent.Login";
        public static String Logout = "AccessEvent.Logout";
        public static String Ping = "AccessEvent.Ping";
        public static String Check = "AccessEvent.Check";

        public String AccountId { get; set; }
        public String Pass { get; set; }

        public AccessEvent() : base() { }
        public AccessEvent(string eventName) : base(eventName){}

        public override IEventResult FaultResult()
        {
            return new RemoteAppEvent.Result.AccessEventResult() { _name = EventResult<RemoteAppEvent.Result.AccessEventResult>.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new RemoteAppEvent.Result.AccessEventResult();
        }

        public override String[] getSyncEvents()
        {
            return new String[] { };
        }
    }
}
