/*
 * Five task states; New is three, so zero means Cancelled.
 */
using System;

namespace Common
{
    [Serializable]
    public enum TaskStatus
    {
        Cancelled,
        Finished,
        InProgress,
        New,
        Overdue
    }
}
