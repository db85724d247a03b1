/*
 * Code-behind for the sale tab. After loading the markup, it sets tooltips for refresh, search and
 * clear, and builds the search box hint.
 */
using AppResource;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    public partial class ManageSaleTabView : UserControl
    {
        public ManageSaleTabView()
        {
            InitializeComponent();

            DoRefresh.ToolTip = SchedulerResource.C_Refresh;
            DoSearch.ToolTip = SchedulerResource.C_Search;
            DoClearSearch.ToolTip = SchedulerResource.C_Clear;
            // This uses the same slash-joined hint as the invoice tab.
            SearchStr.Watermark = SchedulerResource.C_CustomerName + "/" + SchedulerResource.Msg_Phone_Number + "/" + SchedulerResource.C_InvoiceNo;
        }
    }
}
