/*
 * Two log categories: Event is zero and INFO is one.
 */
using System;

namespace Common
{
    [Serializable]
    public enum LogType
    {
        Event,
        INFO
    }
}
