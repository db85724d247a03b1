/*
 * False is zero and True is one, as bool converts.
 */
using System;

namespace Common
{
    [Serializable]
    public enum TrueFalse
    {
        False,
        True
    }
}
