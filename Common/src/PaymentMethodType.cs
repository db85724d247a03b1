/*
 * Declares no members; only unnamed numeric values can be held.
 */
using System;

namespace Common
{
    [Serializable]
    public enum PaymentMethodType
    {
    }
}
