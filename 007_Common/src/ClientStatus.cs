using System;

namespace Common
{
    [Serializable]
    public enum ClientStatus
    {
        ACTIVE,
        Active,
        All,
        不活跃,
        活跃
    }
}
