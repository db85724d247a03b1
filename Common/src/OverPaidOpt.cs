/*
 * Three options; Not is zero and therefore the default value.
 */
using System;

namespace Common
{
    [Serializable]
    public enum OverPaidOpt
    {
        Not,
        ToCustomer,
        ToEmployee
    }
}
