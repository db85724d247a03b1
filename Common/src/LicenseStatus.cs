/*
 * Four license states; Ok is three, so a zeroed value reads as Expired.
 */
using System;

namespace Common
{
    [Serializable]
    public enum LicenseStatus
    {
        Expired,
        Invalid,
        NotInstall,
        Ok
    }
}
