using AppResource;

namespace Common.Util
{
    public static class ConstantUtil
    {
        /// <summary>
        /// Names of the two parentless category nodes: services, and regular products.
        /// </summary>
        public const string SERVICE_ROOT_NAME = "SERVICE_ROOT";
        public const string REGULAR_ROOT_NAME = "REGULAR_ROOT";

        /// <summary>
        /// The label shown for a status; a status with no label of its own shows its name.
        /// </summary>
        public static string getApptStatusString(ApptStatus status)
        {
            switch (status)
            {
                case ApptStatus.New:
                case ApptStatus.NEW:
                case ApptStatus.BOOKED:
                    return SchedulerResource.C_New;
                case ApptStatus.Billed:
                case ApptStatus.BILLED:
                case ApptStatus.INVOICED:
                    return SchedulerResource.C_Billed;
                case ApptStatus.Paid:
                case ApptStatus.PAID:
                case ApptStatus.FULLY_PAID:
                    return SchedulerResource.C_Paid;
                case ApptStatus.Cancel:
                case ApptStatus.Cancelled:
                case ApptStatus.CANCELLED:
                    return SchedulerResource.C_Cancelled;
                case ApptStatus.Closed:
                case ApptStatus.CLOSED:
                    return SchedulerResource.C_Closed;
                case ApptStatus.Finished:
                case ApptStatus.FINISHED:
                case ApptStatus.Complete:
                case ApptStatus.Completed:
                case ApptStatus.COMPLETED:
                    return SchedulerResource.C_Finished;
                default:
                    return status.ToString();
            }
        }

        public static string getResourceRateType(string rateType)
        {
            if (ResourceRateType.HOURLY.ToString().Equals(rateType) || ResourceRateType.HOURLY_RATE.ToString().Equals(rateType) || ResourceRateType.Hourly.ToString().Equals(rateType))
                return SchedulerResource.RATETYPE_HOURLY;
            if (ResourceRateType.PERCENTAGE.ToString().Equals(rateType) || ResourceRateType.FEE_PERCENTAGE.ToString().Equals(rateType))
                return SchedulerResource.RATETYPE_PERCENTAGE;
            return rateType;
        }

        public static string getPermissionLabel(Permission permission)
        {
            return permission.ToString();
        }
    }
}
