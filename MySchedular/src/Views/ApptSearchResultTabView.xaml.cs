/*
 * Sets the headers and tooltips of a result tab's menu items from SchedulerResource after
 * InitializeComponent has created them.
 */
using System.Windows.Controls;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ApptSearchResultTabView.xaml
    /// </summary>
    public partial class ApptSearchResultTabView : UserControl
    {
        public ApptSearchResultTabView()
        {
            InitializeComponent();
            // Only the OpenAppt and OpenInvoice items get tooltips. The other items get a header
            // alone.
            OpenAppt.Header = SchedulerResource.C_Open   ;
            OpenAppt.ToolTip =  SchedulerResource.Tip_AppView_Open;
            
            OpenInvoice.Header = SchedulerResource.C_Invoice   ;
            OpenInvoice.ToolTip =  SchedulerResource.Tip_Invoice_Open;

            menuItemCustomer.Header =SchedulerResource.C_Customer  ;

            ShowAllAppts.Header = SchedulerResource.Header_AppView_ShowAppt;
            ShowBasicInfo .Header = SchedulerResource.C_BasicInfo  ;
            ShowAllInStoreItems.Header = SchedulerResource.C_InStoreItem_Credit ;

            menuItemPrintPdf.Header = SchedulerResource.Label_PrintToPdf        ;
            // PrintPdfInvoice reuses the same C_Invoice string that is given to OpenInvoice.
            PrintPdfInvoice.Header = SchedulerResource.C_Invoice;
        }
    }
}
