/*
 * Eight levels; ERROR and Error, WARNING and Warn are separate values.
 */
using System;

namespace Common.Util
{
    [Serializable]
    public enum LogLevel
    {
        DEBUG,
        ERROR,
        Error,
        INFO,
        Trace,
        VERBOSE,
        WARNING,
        Warn
    }
}
