using System;

namespace Common
{
    [Serializable]
    public enum ResourceRateType
    {
        /// <summary>
        /// Declaration order fixes the underlying values, HOURLY = 0 and PERCENTAGE = 1.
        /// </summary>
        HOURLY, PERCENTAGE, HOURLY_RATE, FEE_PERCENTAGE, FIXED, Hourly, Daily
    }
}
