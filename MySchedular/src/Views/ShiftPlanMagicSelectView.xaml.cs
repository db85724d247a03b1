/*
 * Code-behind for this window. It loads the markup, then sets captions from resource strings on
 * nine copy and move options covering the previous and next week and month.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;

namespace MySchedular.Views
{
    public partial class ShiftPlanMagicSelectView : Window
    {
        public ShiftPlanMagicSelectView()
        {
            InitializeComponent();
            // Content is set here rather than ToolTip, so these strings are the visible captions.
            Copy.Content = SchedulerResource.C_Copy;
            CopyToNextMonth.Content = SchedulerResource.C_Copy_To_Next_Month;
            CopyToNextWeek.Content = SchedulerResource.C_Copy_To_Next_Week;
            CopyToPreMonth.Content = SchedulerResource.C_Copy_To_Pre_Month;
            CopyToPreWeek.Content = SchedulerResource.C_Copy_To_Pre_Week;
            MoveToNextMonth.Content = SchedulerResource.C_Move_To_Next_Month;
            MoveToNextWeek.Content = SchedulerResource.C_Move_To_Next_Week;
            MoveToPreMonth.Content = SchedulerResource.C_Move_To_Pre_Month;
            MoveToPreWeek.Content = SchedulerResource.C_Move_To_Pre_Week;
        }
    }
}
