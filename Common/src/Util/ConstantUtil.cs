/*
 * Turns stored codes into what the screens show or check: appointment statuses and rate types
 * become SchedulerResource labels, and role permission names expand into the screen permissions
 * they grant. The private grant table is only ever read, through getGrantedPermissions, so the
 * same input names always produce the same set of permissions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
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
            // Each group folds several spellings of one state into one label; giving two grouped
            // names the same number in ApptStatus would make this switch fail to compile as
            // duplicate cases.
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
                // A status outside the groups shows its enum name, and an undefined number shows
                // as digits, such as "42".
                default:
                    return status.ToString();
            }
        }

        /// <summary>
        /// The screens check Permission names, while roles store PermisionName names: each stored
        /// name grants the screen permissions of its area.
        /// </summary>
        private static readonly Dictionary<PermisionName, Permission[]> grantedPermissions = new Dictionary<PermisionName, Permission[]>
        {
            { PermisionName.ViewCalendar, new[] { Permission.ACCESS_SCHEDULE, Permission.R_36_ResourceTab, Permission.ColumnEvent } },
            { PermisionName.CreateAppt, new[] { Permission.Appt_Create } },
            { PermisionName.ModifyAppt, new[] { Permission.Appt_Edit, Permission.Appt_CheckIn, Permission.Appt_Close, Permission.Appt_AdjustHistorical,
                Permission.Appt_TreatProc, Permission.TreatProc_Create, Permission.TreatProc_Query, Permission.CoachTreatProc_Create } },
            { PermisionName.ViewInvoice, new[] { Permission.OpenInvoice, Permission.PrintView } },
            { PermisionName.CreateInvoice, new[] { Permission.CreateInvoice, Permission.InvoiceCreate, Permission.Finance_Invoice } },
            { PermisionName.DoPayment, new[] { Permission.Payment, Permission.PaymentCreate, Permission.InvoicePayment, Permission.PayFromAppt,
                Permission.SALE_PAYMNET, Permission.Finance_DoSale, Permission.PerPaymtAdd, Permission.InstoreRecharge } },
            { PermisionName.ModifyPayment, new[] { Permission.PaymentEdit, Permission.InvoiceEdit, Permission.InvoiceEditPayment, Permission.PerPaymtEdit, Permission.InstoreRefund } },
            { PermisionName.BillingAndInvoice, new[] { Permission.ACCESS_BILL } },
            { PermisionName.ManageBilling, new[] { Permission.MANAGE_BILLING } },
            { PermisionName.ManageInvoice, new[] { Permission.MANAGE_INVOICE } },
            { PermisionName.ManagePayment, new[] { Permission.MANAGE_PAYMENT, Permission.Payment_View } },
            { PermisionName.ManageSaleRecord, new[] { Permission.MANAGE_SALE } },
            { PermisionName.ManageCustomers, new[] { Permission.Patient_Create, Permission.Patient_Modify, Permission.ManageCustRef } },
            { PermisionName.QuickReport, new[] { Permission.MANAGE_ASR } },
            { PermisionName.Setting, new[] { Permission.VENDER_ADD, Permission.VENDER_VIEW, Permission.VenderCfg_Edit, Permission.AddWorkingHourNtoAnyMobile } },
            { PermisionName.ManageData, new[] { Permission.SuperAdmin } }
        };

        /// <summary>
        /// The stored names with the screen permissions they grant.
        /// </summary>
        public static string[] getGrantedPermissions(string[] permisionNames)
        {
            // The result begins with the stored names themselves, so they stay checkable alongside
            // what they grant; a null array throws here.
            List<string> names = new List<string>(permisionNames);
            foreach (string stored in permisionNames)
            {
                PermisionName name;
                Permission[] granted;
                // Parsing is case-sensitive and also takes numeric text, so "3" counts as
                // DoPayment; an unknown name such as "viewCalendar" grants nothing yet stays in
                // the result.
                if (Enum.TryParse(stored, out name) && grantedPermissions.TryGetValue(name, out granted))
                {
                    // Granted permissions are added as their enum names, the text the screens
                    // compare against.
                    names.AddRange(granted.Select(p => p.ToString()));
                }
            }
            // Repeats collapse, whether a name is passed twice or two names grant the same
            // permission: ["CreateAppt","CreateAppt"] yields just CreateAppt and Appt_Create.
            return names.Distinct().ToArray();
        }

        /// <summary>
        /// The rate type is compared as the stored name text, never as a number, so "0" matches
        /// nothing.
        /// </summary>
        public static string getResourceRateType(string rateType)
        {
            // Matching is exact and case-sensitive; HOURLY, HOURLY_RATE and Hourly share the
            // hourly label.
            if (ResourceRateType.HOURLY.ToString().Equals(rateType) || ResourceRateType.HOURLY_RATE.ToString().Equals(rateType) || ResourceRateType.Hourly.ToString().Equals(rateType))
                return SchedulerResource.RATETYPE_HOURLY;
            // PERCENTAGE and FEE_PERCENTAGE share the percentage label.
            if (ResourceRateType.PERCENTAGE.ToString().Equals(rateType) || ResourceRateType.FEE_PERCENTAGE.ToString().Equals(rateType))
                return SchedulerResource.RATETYPE_PERCENTAGE;
            // Any other text, null and "hourly" included, comes back unchanged.
            return rateType;
        }

        public static string getPermissionLabel(Permission permission)
        {
            // Returns the enum name itself; no resource lookup is made.
            return permission.ToString();
        }
    }
}
