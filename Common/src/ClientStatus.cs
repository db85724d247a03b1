/*
 * Holds three distinct values, since ACTIVE, Active and 活跃 all share zero.
 */
using System;

namespace Common
{
    [Serializable]
    public enum ClientStatus
    {
        ACTIVE,
        Active = ACTIVE,
        All,
        不活跃,
        活跃 = ACTIVE
    }
}
