/*
 * Declares a serializable request event for the three names Login, Logout and Ping, with AccountId
 * as its only payload field. Both result factories build a new AccessEventResult, and
 * getSyncEvents reports none of the names.
 */
using AppEvent.Result;
using System;


namespace AppEvent.Event
{
    [Serializable]
    public class AccessEvent : BaseEvent<AccessEvent>
    {
        public static String Login = "AccessEvent.Login";
        public static String Logout = "AccessEvent.Logout";
        public static String Ping = "AccessEvent.Ping";

        public string AccountId;

        public AccessEvent(string eventName) : base(eventName)
        {
        }

        public AccessEvent()
        {
        }

        public override IEventResult FaultResult()
        {
            // Wraps the Fault member of EventResult<AccessEventResult> in a new AccessEventResult,
            // so every call returns a separate object.
            return new AccessEventResult(EventResult<AccessEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new AccessEventResult(EventResult<AccessEventResult>.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[0];
        }
    }
}
