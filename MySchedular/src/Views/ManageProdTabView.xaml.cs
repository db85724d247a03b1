/*
 * Code-behind for the product tab. It loads the markup, then sets tooltips on the edit, create,
 * remove and refresh controls from resource strings.
 */
using AppResource;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    public partial class ManageProdTabView : UserControl
    {
        public ManageProdTabView()
        {
            InitializeComponent();

            // The text is copied once here and not read again.
            DoEdit.ToolTip = SchedulerResource.C_Edit;
            DoCreate.ToolTip = SchedulerResource.C_New;
            DoRemove.ToolTip = SchedulerResource.C_Remove;
            DoRefresh.ToolTip = SchedulerResource.C_Refresh;

        }
    }
}
