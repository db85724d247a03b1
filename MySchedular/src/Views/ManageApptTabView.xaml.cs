/*
 * Code-behind for an appointment tab. Once its XAML controls are loaded, it gives the edit,
 * refresh, search, clear and invoice buttons localized tooltips and sets a combined hint in the
 * search box.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// ManageApptTabView.xaml 的交互逻辑
    /// </summary>
    public partial class ManageApptTabView : UserControl
    {
        public ManageApptTabView()
        {
            InitializeComponent();
            this.DoEdit.ToolTip = AppResource.SchedulerResource.C_Edit;
            this.DoRefresh.ToolTip = AppResource.SchedulerResource.C_Refresh;
            this.DoSearch.ToolTip = AppResource.SchedulerResource.C_Search;
            this.DoClearSearch.ToolTip = AppResource.SchedulerResource.C_Clear;
            this.OpenInvoice.ToolTip = AppResource.SchedulerResource.C_Invoice;
            // The hint shows the three search keys joined by slashes: customer name, then phone
            // number, then appointment number.
            this.SearchStr.Watermark = AppResource.SchedulerResource.C_CustomerName + "/" + AppResource.SchedulerResource.Msg_Phone_Number + "/" + AppResource.SchedulerResource.Msg_Appt_No;
           
        }
    }
}
