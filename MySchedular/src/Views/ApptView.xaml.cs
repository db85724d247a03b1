/*
 * Appointment editor control. Its constructor runs InitializeComponent and then sets label text,
 * group box headers and button tooltips from the SchedulerResource string table. No other logic
 * sits here.
 */
using Caliburn.Micro;
using MySchedular.Com;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    public partial class ApptView : UserControl
    {
        public ApptView()
        {
            // Must come before the assignments below, because the named elements exist only once
            // the XAML is loaded.
            InitializeComponent();
            // Labels append a colon to the resource text, so resource entries are stored without
            // punctuation.
            this.labelApptStatus.Content = AppResource.SchedulerResource.Label_Appt_Status + ":";
            this.grpBoxPatient.Header = AppResource.SchedulerResource.C_Customer;
            this.grpBoxInfo.Header = AppResource.SchedulerResource.C_Info;
            this.grpBoxResource.Header = AppResource.SchedulerResource.C_Resource;
            this.grpBoxRemark.Header = AppResource.SchedulerResource.C_Remark;
            this.txtBlockService.Text = AppResource.SchedulerResource.C_Service;
            this.labelStartTime.Content = AppResource.SchedulerResource.C_StartTime + ":";
            this.labelEndTime.Content = AppResource.SchedulerResource.C_EndTime + ":";
            // Builds the label as C_Duration + "(" + C_Mins + "):". For example, "Duration" and
            // "mins" give "Duration(mins):".
            this.labelDuration.Content = AppResource.SchedulerResource.C_Duration + "(" + AppResource.SchedulerResource.C_Mins + "):";
            // Shows the currency symbol in parentheses, the same way the duration label shows its
            // unit.
            this.labelFee.Content = AppResource.SchedulerResource.C_Fee + "(" + AppResource.SchedulerResource.C_CurrencySymbol + "):";

            DoSave.ToolTip = AppResource.SchedulerResource.C_Save;
            ReopenAppt.ToolTip = AppResource.SchedulerResource.C_Reopen;
            btnCancel.ToolTip = AppResource.SchedulerResource.Tip_Appt_Cancel;
            btnCheckIn.ToolTip = AppResource.SchedulerResource.C_CustomerCheckIn;
            btnClose.ToolTip = AppResource.SchedulerResource.Tip_Appt_Close;
            // The tooltip joins the invoice and payment texts with "/", since the one button
            // covers both.
            this.DoInvoice.ToolTip = AppResource.SchedulerResource.Tip_Appt_Invoice + "/" + AppResource.SchedulerResource.Tip_Appt_Payment;
            this.DoCreatePatient.ToolTip = AppResource.SchedulerResource.Tip_Customer_New;
            this.OpenPatientSearchView.ToolTip = AppResource.SchedulerResource.Tip_Appt_BtnPatientSele;
            this.DoEditPatient.ToolTip = AppResource.SchedulerResource.Tip_Customer_Modify;
            SelectResource.ToolTip = AppResource.SchedulerResource.DisplayName_ResourceSelect;
            SelectService.ToolTip = AppResource.SchedulerResource.DisplayName_ServiceSelect;
            btnNotify.ToolTip = AppResource.SchedulerResource.Tip_Notify_Appt;
            // A fixed literal rather than a resource entry, so this tooltip stays the same
            // whatever the resource language.
            showHistory.ToolTip = "操作历史和通知记录详情";
            RefreshAppt.ToolTip = AppResource.SchedulerResource.C_Refresh;
            SelectSecResource.ToolTip = AppResource.SchedulerResource.ToolTip_SelectSecResource;
            RemoveSecResource.ToolTip = AppResource.SchedulerResource.ToolTip_ClearSecResource;
        }
    }
}
