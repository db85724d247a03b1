/*
 * Dialog window whose constructor captions its day-of-week, start and end time labels, hour and
 * minute unit labels, buttons and a plus-one-day label from SchedulerResource strings.
 */
namespace MySchedular.Views {
    using System.Windows;
    using System.Windows.Controls;
    using AppResource;

    public partial class WorkingHourEditView : Window {

        /// <summary>    
        /// Initializes a new instance of the <see cref="WorkingHourEditView"/> class.    
        /// </summary>    
        public WorkingHourEditView() {
            InitializeComponent();
            labelDayofWeek.Content = SchedulerResource.Label_WorkingHour_DayofWeek;
            // Start and end captions join the start or end string directly to the time string,
            // with no separator.
            labelStartTime.Content = SchedulerResource.C_Start + SchedulerResource.C_Time;
            labelEndTime.Content = SchedulerResource.C_End + SchedulerResource.C_Time;
            // Each unit label wraps the hour or minute string in parentheses, and the start and
            // end rows get identical text.
            labelHourStart.Content = "(" + SchedulerResource.C_Hour + ")";
            labelMinStart.Content = "(" + SchedulerResource.C_Minute + ")";
            labelHourEnd.Content = "(" + SchedulerResource.C_Hour + ")";
            labelMinEnd.Content = "(" + SchedulerResource.C_Minute + ")";
            DoSave.Content = SchedulerResource.C_Ok;
            DoCancel.Content = SchedulerResource.C_Cancel ;
            labelPlusDay.Content = SchedulerResource.C_PlusOneDay;
        }

     
    }
}
