/*
 * Eleven product values with implicit numbers, Career zero; inserting a name renumbers later ones.
 */
using System;

namespace Common
{
    [Serializable]
    public enum MyProduct
    {
        Career,
        Eye,
        ModBasic,
        ProjectMgmt,
        QUAVOVIK,
        Scheduler,
        SchedulerServer,
        Server,
        Suite,
        TEST_CONNECT_SERVER,
        WMS
    }
}
