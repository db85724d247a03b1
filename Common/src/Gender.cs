using System;

namespace Common
{
    /// <summary>
    /// Female is one value, whichever spelling a file writes; the editor's F is its stored name.
    /// </summary>
    [Serializable]
    public enum Gender
    {
        F,
        FEMALE = F,
        Female = F,
        M,
        女 = F
    }
}
