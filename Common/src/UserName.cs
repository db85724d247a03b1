/*
 * A single value, System, which is also the zero default.
 */
using System;

namespace Common
{
    [Serializable]
    public enum UserName
    {
        System
    }
}
