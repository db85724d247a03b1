/*
 * Code-behind for this window. It loads the markup, then gives six action controls a visible
 * caption and a tooltip from resource strings. The actions are copy to month or week, move to next
 * month or week, publish and unpublish.
 */
using AppResource;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    public partial class WorkShiftMagicSelectView : Window
    {
        public WorkShiftMagicSelectView()
        {
            InitializeComponent();

            // Each control is set in a Content then ToolTip pair, so the caption and its tooltip
            // come from separate resource entries.
            CopyToMonth.Content = SchedulerResource.C_Copy_To_Month;
            CopyToMonth.ToolTip = SchedulerResource.ToolTip_Copy_To_Month;

            CopyToWeek.Content = SchedulerResource.C_Copy_To_Week;
            CopyToWeek.ToolTip = SchedulerResource.ToolTip_Copy_To_Week;

            MoveToNextMonth.Content = SchedulerResource.C_Move_To_Next_Month;
            MoveToNextMonth.ToolTip = SchedulerResource.ToolTip_Move_To_Next_Month;

            MoveToNextWeek.Content = SchedulerResource.C_Move_To_Next_Week;
            MoveToNextWeek.ToolTip = SchedulerResource.ToolTip_Move_To_Next_Week;

            DoPublish.Content = SchedulerResource.C_Publish;
            DoPublish.ToolTip = SchedulerResource.ToolTip_Publish_Item;

            DoUnPublish.Content = SchedulerResource.C_UnPublish;
            DoUnPublish.ToolTip = SchedulerResource.ToolTip_UnPublish_Item;
        }
    }
}
