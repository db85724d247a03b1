/*
 * Code-behind for the invoice tab. It loads the markup, then fills the action tooltips and the
 * search box hint from resource strings once, at construction.
 */
using AppResource;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    public partial class ManageInvoiceTabView : UserControl
    {
        public ManageInvoiceTabView()
        {
            // The named controls exist only after this call, so it comes before every assignment
            // below.
            InitializeComponent();

            DoEdit.ToolTip = SchedulerResource.C_Edit;
            DoCreate.ToolTip = SchedulerResource.C_New;
            DoRemove.ToolTip = SchedulerResource.C_Remove;
            DoRefresh.ToolTip = SchedulerResource.C_Refresh;
            DoSearch.ToolTip = SchedulerResource.C_Search;
            DoClearSearch.ToolTip = SchedulerResource.C_Clear;
            OpenPdf.ToolTip = SchedulerResource.Tip_OpenInPdf;
            // Three resource labels are joined with slashes into one hint string.
            SearchStr.Watermark = SchedulerResource.C_CustomerName + "/" + SchedulerResource.Msg_Phone_Number + "/" + SchedulerResource.C_InvoiceNo;
            DoRefund.ToolTip = SchedulerResource.C_Refund;
        }
    }
}
