using System;

namespace Common
{
    [Serializable]
    public enum MyProd
    {
        Client,
        Port365
    }
}
