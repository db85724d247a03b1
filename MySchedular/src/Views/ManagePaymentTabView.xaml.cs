/*
 * Code-behind for a tab control; after InitializeComponent it sets tooltips on the edit, remove,
 * refresh, search and clear-search buttons from AppResource.SchedulerResource, plus a hint in the
 * search box.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;


namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ManagePaymentTabView.xaml
    /// </summary>
    public partial class ManagePaymentTabView : UserControl
    {
        public ManagePaymentTabView()
        {
            InitializeComponent();
            this.DoEdit.ToolTip = AppResource.SchedulerResource.C_Edit;
            this.DoRemove.ToolTip = AppResource.SchedulerResource.C_Remove;
            this.DoRefresh.ToolTip = AppResource.SchedulerResource.C_Refresh;
            this.DoSearch.ToolTip = AppResource.SchedulerResource.C_Search;
            this.DoClearSearch.ToolTip = AppResource.SchedulerResource.C_Clear;
            // Joins two resource strings with a slash, so "A" and "B" yield the hint "A/B".
            this.SearchStr.Watermark = AppResource.SchedulerResource.C_CustomerName +"/"+ AppResource.SchedulerResource.C_InvoiceNo;
        }
    }
}
