/*
 * Carries a notification request: appointment notices, SMS or email about an appointment or to a
 * client, reading the notification config, or reading the message log. The flags and ids below say
 * who is involved, and ps and pn are plain integers that read 0 unless set. Results come back as
 * NotifyEventResult, and getSyncEvents returns an empty list.
 */
using System;
using AppEvent.Result;
using Common;


namespace AppEvent.Event
{
    [Serializable]
    public class NotifyEvent : BaseEvent<NotifyEvent>
    {
        public int ps;
        public int pn;

        public static string ApptOneDay = "NotifyEvent.ApptOneDay";
        public static string ApptNew = "NotifyEvent.ApptNew";
        public static string ApptCancel = "NotifyEvent.ApptCancel";
        public static string SmsAppt = "NotifyEvent.SmsAppt";
        public static string EmailAppt = "NotifyEvent.EmailAppt";

        public static string SmsClient = "NotifyEvent.SmsClient";
        public static string EmailClient = "NotifyEvent.EmailClient";

        public static string GetNotifyCfg = "NotifyEvent.GetNotifyCfg";

        public static string GetMsgLog = "NotifyEvent.GetMsgLog";

        /// <summary>
        /// Both flags read false when a caller leaves them unset.
        /// </summary>
        public bool NotifyCust;
        public bool NotifyResource;
        public string DomainId;
        public string ApptId { get; set; }
        public string DestId { get; set; }
        public string ClientId { get; set; }
        public NotifyType NotifyType;
        /// <summary>
        /// The initializer runs under both constructors, so an event defaults to OPERATE, while
        /// NotifyType takes the zero value of its enum.
        /// </summary>
        public NotifyEventType NotifyEventType = NotifyEventType.OPERATE;

        public NotifyEvent()
        {
        }

        public NotifyEvent(String eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new NotifyEventResult(NotifyEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new NotifyEventResult(NotifyEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[] { };
        }
    }
}
