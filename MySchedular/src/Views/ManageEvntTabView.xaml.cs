/*
 * Code-behind for this tab view. It loads the markup, then sets tooltips on the edit, add, delete
 * and refresh controls.
 */
using AppResource;
using System.Windows.Controls;

namespace MySchedular.Views
{
    using System.Windows;

    public partial class ManageEvntTabView : UserControl
    {
        public ManageEvntTabView()
        {
            InitializeComponent();

            // InitializeComponent creates these named controls, so these assignments must come
            // after it.
            DoEdit.ToolTip = SchedulerResource.C_Edit;
            DoAdd.ToolTip = SchedulerResource.C_New;
            DoDelete.ToolTip = SchedulerResource.C_Remove;
            DoRefresh.ToolTip = SchedulerResource.C_Refresh;
        }
    }
}
