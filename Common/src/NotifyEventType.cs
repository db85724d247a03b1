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
        CREATE,
        MsgPush,
        OPERATE,
        REMINDER,
        // The other spellings the code uses for the same notice are the same value, so a notice
        // is stored and read under one name.
        CANCEL_APPT = ApptCancel,
        Cancel = ApptCancel,
        NEW_APPT = ApptNew,
        New = ApptNew,
        NewAppt = ApptNew
    }
}
