/*
 * Two values: RESTORE_TREAT is zero and SPORT_TREAT is one.
 */
using System;

namespace Common.Form
{
    [Serializable]
    public enum PrescType
    {
        RESTORE_TREAT,
        SPORT_TREAT
    }
}
