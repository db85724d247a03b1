/*
 * Code-behind for the work shift edit window. It loads the markup, then fills in the field labels,
 * the tooltip on the employee selection control and the save and cancel captions.
 */
using AppResource;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    public partial class WorkShiftEditView : Window
    {
        public WorkShiftEditView()
        {
            InitializeComponent();

            labelEmployee.Content = SchedulerResource.C_Resource;
            labelStartTime.Content = SchedulerResource.C_StartTime;
            // The same hour and minute strings label both the start time and the end time parts.
            labelHourStart.Content = SchedulerResource.C_Hour;
            labelMinStart.Content = SchedulerResource.C_Mins;
            labelEndTime.Content = SchedulerResource.C_EndTime;
            labelHourEnd.Content = SchedulerResource.C_Hour;
            labelMinEnd.Content = SchedulerResource.C_Mins;

            // This is the only control in the window that gets a tooltip; the rest get visible
            // text.
            DoSelectEmployee.ToolTip = SchedulerResource.Msg__Select_Employee;
            DoSave.Content = SchedulerResource.C_Save;
            DoCancel.Content = SchedulerResource.C_Cancel;

            labelLocation.Content = SchedulerResource.C_Location;
        }
    }
}
