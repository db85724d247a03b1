/*
 * Four message levels numbered in listed order, Critical zero through Warning three.
 */
using System;

namespace Common
{
    [Serializable]
    public enum MsgLevel
    {
        Critical,
        Error,
        Info,
        Warning
    }
}
