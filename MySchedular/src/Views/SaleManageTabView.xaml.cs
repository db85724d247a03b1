/*
 * Code-behind for a user control with a search form, a record list and a second grid. After
 * loading the XAML, the constructor fills the form labels, button captions, tooltips and column
 * titles from the scheduler resources.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for SaleManageTabView.xaml
    /// </summary>
    public partial class SaleManageTabView : UserControl
    {
        public SaleManageTabView()
        {
            // Must run first, since it creates every named element used below.
            InitializeComponent();

            this.labelSaleRecord.Content = AppResource.SchedulerResource.Lable_App_SaleRecord;
            // Each form label gets a colon appended to its resource string.
            this.labelDateFrom.Content   = AppResource.SchedulerResource.C_DateFrom + ":";
            this.labelDateTo.Content     = AppResource.SchedulerResource.C_DateTo + ":";
            this.labelResource.Content   = AppResource.SchedulerResource.C_Resource + ":";

            this.DoSearch.Content        = AppResource.SchedulerResource.C_Search;
            this.DoClear.Content         = AppResource.SchedulerResource.C_Reset;

            // These columns are set through a Title property, unlike the grid columns further
            // down, which are set through Header.
            this.colRecordNo.Title         = AppResource.SchedulerResource.C_RecordNo;
            this.colResource.Title      = AppResource.SchedulerResource.C_Resource;
            this.colService.Title        = AppResource.SchedulerResource.C_Service;
            this.colServiceTime.Title      = AppResource.SchedulerResource.Title_Sale_ServiceTime;
            this.colUnitPrice.Title      = AppResource.SchedulerResource.Title_Sale_UnitPrice;
            this.colTimestamp.Title      = AppResource.SchedulerResource.C_Timestamp;
            this.colQty.Title      = AppResource.SchedulerResource.C_QTY;
            this.colCommission.Title   = AppResource.SchedulerResource.C_Commission;

            // The second grid's columns reuse the Resource and Commission strings of the record
            // columns.
            this.dgTextResource.Header = AppResource.SchedulerResource.C_Resource;
            this.dgTextSale.Header     = AppResource.SchedulerResource.C_Sale;
            this.dgTextCommission.Header  = AppResource.SchedulerResource.C_Commission;

            this.btnDetail.Content = AppResource.SchedulerResource.C_Detail;
            this.btnSummary.Content = AppResource.SchedulerResource.C_Summary;

            // sbtnPdf shows the same tooltip as btnDetail, not a tooltip of its own.
            this.sbtnPdf.ToolTip = AppResource.SchedulerResource.Tip_Sale_Detail;
            this.btnDetail.ToolTip  = AppResource.SchedulerResource.Tip_Sale_Detail;
            this.btnSummary.ToolTip = AppResource.SchedulerResource.Tip_Sale_Summary;
        }
    }
}
