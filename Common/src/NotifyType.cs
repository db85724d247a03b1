/*
 * One value only, since EMAIL and Email are both zero.
 */
using System;

namespace Common
{
    [Serializable]
    public enum NotifyType
    {
        EMAIL,
        Email = EMAIL
    }
}
