/*
 * Five object kinds, Appointment zero; only SALE_RECORD uses upper case.
 */
using System;

namespace Common
{
    [Serializable]
    public enum SyncObjType
    {
        Appointment,
        Client,
        MasterResource,
        MasterService,
        SALE_RECORD
    }
}
