/*
 * Adds no data to the base result. It only defines three string codes, which sit alongside the
 * base INVALID_ACCESS code.
 */
using Common;
using RemoteAppEvent.Event;
using RemoteDto;
using System;

namespace RemoteAppEvent.Result
{
    [Serializable]
    public class NotifyEventResult : EventResult<NotifyEventResult>
    {
        public static String APPT_NOT_FOUND = "notify_appt_not_found";
        public static String EMAIL_NOT_FOUND = "notify_email_not_found";
        public static string SEND_EMAIL_FAIL = "notify_send_email_fail";
    }
}
