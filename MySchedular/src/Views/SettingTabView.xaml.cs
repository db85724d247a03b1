/*
 * Code-behind for a settings tab laid out as pairs of a button and a caption label; after
 * InitializeComponent it gives each pair the same resource string, once as the button tooltip and
 * once as the label content. Strings come from AppResource.SchedulerResource and are read only
 * here in the constructor, so the controls keep this text and do not follow later resource
 * changes.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;


namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for SettingTabView.xaml
    /// </summary>
    public partial class SettingTabView : UserControl
    {
        public SettingTabView()
        {
            InitializeComponent();
            // Labels use two naming forms, labelX and X_Label, and each field name comes from the
            // XAML, so a new pair must match the name declared there.
            this.ManageCust.ToolTip = AppResource.SchedulerResource.C_Customer;
            this.labelManageCust.Content = AppResource.SchedulerResource.C_Customer;
            this.DoCalendarSetting.ToolTip = AppResource.SchedulerResource.C_Setting;
            this.DoCalendarSetting_Label.Content = AppResource.SchedulerResource.C_Setting;

            this.ManageTax.ToolTip = AppResource.SchedulerResource.C_TaxRate;
            this.ManageTax_Label.Content = AppResource.SchedulerResource.C_TaxRate;


            // Resource keys keep their spelling as declared, including Label_Regular_ShangPin and
            // Lable_App_SaleRecord; renaming a key in the resource class without changing it here
            // stops the build.
            this.ManageProd.ToolTip = AppResource.SchedulerResource.Label_Regular_ShangPin;
            this.labelManageProd.Content = AppResource.SchedulerResource.Label_Regular_ShangPin;
            this.ManageService.ToolTip = AppResource.SchedulerResource.Label_Service_ShangPin;
            this.labelManageService.Content = AppResource.SchedulerResource.Label_Service_ShangPin;

            this.ManageEvent.ToolTip = AppResource.SchedulerResource.C_Events;
            this.ManageEvent_Label.Content = AppResource.SchedulerResource.C_Events;

            this.ManagePayment.ToolTip = AppResource.SchedulerResource.C_Payment_Record;
            this.ManagePayment_Label.Content = AppResource.SchedulerResource.C_Payment_Record;

            this.ManageInvoice.ToolTip = AppResource.SchedulerResource.C_Invoice;
            this.ManageInvoice_Label.Content = AppResource.SchedulerResource.C_Invoice;

            this.ManageSaleRecord.ToolTip = AppResource.SchedulerResource.Lable_App_SaleRecord;
            this.ManageSaleRecord_Label.Content = AppResource.SchedulerResource.Lable_App_SaleRecord;
            
            this.ManageResource.ToolTip = AppResource.SchedulerResource.C_Resource;
            this.ManageResource_Label.Content = AppResource.SchedulerResource.C_Resource;

            this.ManageShiftPlan.ToolTip = AppResource.SchedulerResource.C_Shift_Plan;
            this.ManageShiftPlan_Label.Content = AppResource.SchedulerResource.C_Shift_Plan;

            this.ManageAppts.ToolTip = AppResource.SchedulerResource.C_Appointment;
            this.ManageAppts_Label.Content = AppResource.SchedulerResource.C_Appointment;

            // The report pair is set last, but order among pairs has no effect, since each
            // assignment touches only its own two controls.
            this.DoReport.ToolTip = AppResource.SchedulerResource.C_Reports;
            this.DoReport_Label.Content = AppResource.SchedulerResource.C_Reports;

        }
    }
}
