/*
 * Carries one operation, SendApptNotifyToCust, with an appointment id and a message type as its
 * inputs.
 */
using RemoteAppEvent.Result;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class NotifyEvent : BaseEvent<NotifyEvent>
    {
        public static string SendApptNotifyToCust = "NotifyEvent.SendApptNotifyToCust";
        /*
        Message type:
        ApptCreated = 1, 
        ApptChanged = 2, 
        ApptCanceled=3 - send email only
        */
        public string ApptId;
        /// <summary>
        /// MsgType is a string; nothing in this class checks it against the codes listed in the
        /// comment above.
        /// </summary>
        public string MsgType { get; set; }

        public NotifyEvent(string eventName) : base(eventName)
        {

        }

        public NotifyEvent() : base()
        {
        }
        public override IEventResult FaultResult()
        {
            // Only _name is set, to NotifyEventResult.Fault, which separates it from the bare
            // success result.
            return new NotifyEventResult() { _name = NotifyEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new NotifyEventResult();
        }
        public override string[] getSyncEvents()
        {
            //possibly no need local save
            return new string[] { };
        }
    }
}
