using System;

namespace Common
{
    [Serializable]
    public enum Gender
    {
        F,
        FEMALE,
        Female,
        M,
        女
    }
}
