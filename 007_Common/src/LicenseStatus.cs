using System;

namespace Common
{
    [Serializable]
    public enum LicenseStatus
    {
        Expired,
        Invalid,
        LicenseCodeOk,
        NotInstall,
        OK,
        Ok,
        Valid
    }
}
