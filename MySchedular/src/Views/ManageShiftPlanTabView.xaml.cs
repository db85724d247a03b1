/*
 * Code-behind for the shift plan tab. It loads the markup, then assigns resource text to the
 * tooltips of its buttons, the search box hint and the sorting label.
 */
using System.Windows.Controls;

namespace MySchedular.Views
{
    using AppResource;
    using System.Windows;

    public partial class ManageShiftPlanTabView : UserControl
    {
        public ManageShiftPlanTabView()
        {
            // This call must run before the assignments, since it creates the named controls.
            InitializeComponent();

            DoEdit.ToolTip = SchedulerResource.C_Edit;
            DoCreate.ToolTip = SchedulerResource.C_New;
            DoRefresh.ToolTip = SchedulerResource.C_Refresh;
            DoSearch.ToolTip = SchedulerResource.C_Search;
            DoClearSearch.ToolTip = SchedulerResource.C_Clear;
            OpenShiftPlan.ToolTip = SchedulerResource.C_Open;
            // Here the hint is only the name label, unlike the slash-joined hints on the invoice
            // and sale tabs.
            SearchStr.Watermark = SchedulerResource.C_Name;
            DoDelete.ToolTip = SchedulerResource.C_Remove;
            labelOrder.Content = SchedulerResource.C_Sorting;
            ShowMagic.ToolTip = SchedulerResource.C_Action;
        }
    }
}
