/*
 * Sixteen names that roles store; ConstantUtil.getGrantedPermissions parses them by exact name and
 * maps each one to its screen permissions.
 */
using System;

namespace Common
{
    [Serializable]
    public enum PermisionName
    {
        BillingAndInvoice,
        CreateAppt,
        CreateInvoice,
        DoPayment,
        ManageBilling,
        ManageCustomers,
        ManageData,
        ManageInvoice,
        ManagePayment,
        ManageSaleRecord,
        ModifyAppt,
        ModifyPayment,
        QuickReport,
        Setting,
        ViewCalendar,
        ViewInvoice
    }
}
