/*
 * Code-behind for a user control that labels its context menu entries, with headers and tooltips
 * taken from SchedulerResource.
 */
using AppResource;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for AppSearchTabView.xaml
    /// </summary>
    public partial class AppSearchTabView : UserControl
    {
        public AppSearchTabView()
        {
            // The named menu items exist only after InitializeComponent, so the labels must be set
            // after this call.
            InitializeComponent();
            OpenAppt.Header = SchedulerResource.C_Open;
            OpenAppt.ToolTip = SchedulerResource.Tip_AppView_Open;
            OpenInvoice.Header = SchedulerResource.C_Invoice;
            OpenInvoice.ToolTip = SchedulerResource.Tip_Invoice_Open;
            menuItemCustomer.Header = SchedulerResource.C_Customer;
            ShowAllAppts.Header = SchedulerResource.Header_AppView_ShowAppt;
            ShowBasicInfo.Header = SchedulerResource.C_BasicInfo;
            ShowAllInStoreItems.Header = SchedulerResource.C_InStoreItem_Credit;

            menuItemPrintPdf.Header = SchedulerResource.Label_PrintToPdf;
            PrintPdfInvoice.Header = SchedulerResource.C_Invoice;
        }
    }
}
