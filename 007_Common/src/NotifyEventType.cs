using System;

namespace Common
{
    [Serializable]
    public enum NotifyEventType
    {
        ApptCancel,
        ApptDetail,
        ApptNew,
        BOOK,
        CANCEL,
        CANCEL_APPT,
        CREATE,
        Cancel,
        MsgPush,
        NEW_APPT,
        New,
        NewAppt,
        OPERATE,
        REMINDER
    }
}
