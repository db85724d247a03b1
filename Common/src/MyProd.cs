using System;

namespace Common
{
    /// <summary>
    /// Port365 is the cloud client's start name for the client product.
    /// </summary>
    [Serializable]
    public enum MyProd
    {
        Client,
        Port365 = Client
    }
}
