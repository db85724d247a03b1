/*
 * Localizes the billing tab: the date range and show labels, the appointment column titles, the
 * reset, invoice, pay and search buttons, and three help text blocks, all from SchedulerResource
 * strings.
 */
using AppResource;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// BillingManageTabView.xaml 的交互逻辑
    /// </summary>
    public partial class BillingManageTabView : UserControl
    {
        public BillingManageTabView()
        {
            // Must run before the assignments below, which need the named controls this call
            // creates.
            InitializeComponent();
            this.labelBilling.Content = SchedulerResource.C_Billing;
            // The date-from, date-to and show labels get a trailing colon added to the resource
            // text; the billing label does not.
            this.labelDateFrom.Content = SchedulerResource.C_DateFrom + ":";
            this.labelDateTo.Content = SchedulerResource.C_DateTo + ":";
            this.labelShow.Content = SchedulerResource.C_Show + ":";
            // These columns are set through Title rather than Header, unlike the grid columns in
            // the account views.
            this.colApptNo.Title = SchedulerResource.C_ApptNo;
            this.colClient.Title = SchedulerResource.C_Client;
            this.colEndTime.Title = SchedulerResource.C_EndTime;
            this.colFee.Title = SchedulerResource.C_Fee;
            this.colInvoice.Title = SchedulerResource.C_Invoice;
            this.colResource.Title = SchedulerResource.C_Resource;
            this.colService.Title = SchedulerResource.C_Service;
            this.colStartTime.Title = SchedulerResource.C_StartTime;
            this.colStatus.Title = SchedulerResource.C_Status;
            this.DoClear.Content = SchedulerResource.C_Reset;
            this.DoInvoice.Content = SchedulerResource.C_Invoice;
            this.DoPayment.Content = SchedulerResource.C_Pay;
            this.DoSearch.Content = SchedulerResource.C_Search;
            this.DoClear.Content = SchedulerResource.C_Reset;
            // The three help messages are assigned to Text rather than Content.
            this.HelpMsg_1.Text = SchedulerResource.Msg_Billing_Help1;
            this.HelpMsg_2.Text = SchedulerResource.Msg_Billing_Help2;
            this.HelpMsg_3.Text = SchedulerResource.Msg_Billing_Help3;
        }
    }
}
