/*
 * Captions the event editor window from SchedulerResource once the XAML has loaded, covering
 * subject, participants, start and end times, the all-day option, the recurrence pattern and range
 * choices, and the save and remove buttons.
 */
using System.Windows;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// MyEventEditView.xaml 的交互逻辑
    /// </summary>
    public partial class MyEventEditView : Window
    {
        public MyEventEditView()
        {
            // InitializeComponent must come first, because the named controls assigned below are
            // only connected when the XAML is loaded.
            this.InitializeComponent();
            this.labelSubject.Content = SchedulerResource.C_Subject;
            this.labelParticipant.Content = SchedulerResource.C_Participants;
            this.labelStartTime.Content = SchedulerResource.C_StartTime;
            this.labelEndtime.Content = SchedulerResource.C_EndTime;
            this.AllDay.Content = SchedulerResource.Msg_All_Day_Event;
            this.labelRecur.Content = SchedulerResource.C_Recurrence;
            this.grpPattern.Header = SchedulerResource.C_Pattern;
            // Two pattern choices are captioned, none and weekly; the weekly one pairs with an
            // every-week label and one check box per weekday.
            this.RecurNone.Content = SchedulerResource.C_None;
            this.RecurWeekly.Content = SchedulerResource.C_Weekly;
            this.labelEveryWeek.Content = SchedulerResource.Msg_Every_Week;
            this.CheckFr.Content = SchedulerResource.C_Friday;
            this.CheckMo.Content = SchedulerResource.C_Monday;
            this.CheckSa.Content = SchedulerResource.C_Saturday;
            this.CheckSu.Content = SchedulerResource.C_Sunday;
            this.CheckTh.Content = SchedulerResource.C_Thursday;
            this.CheckTu.Content = SchedulerResource.C_Tuesday;
            this.CheckWe.Content = SchedulerResource.C_Wednesday;
            this.grpRecurRange.Header = SchedulerResource.Msg_Recur_Range;
            this.labelStart.Content = SchedulerResource.C_Start;
            // Three range endings are captioned: no end date, ending after a count of occurrences
            // (labelled by labelOccur), or ending by a date.
            this.RangeNoEnd.Content = SchedulerResource.Msg_No_End_Date;
            this.RangeEndByRecur.Content = SchedulerResource.Msg_End_After;
            this.labelOccur.Content = SchedulerResource.C_Occur;
            this.RangeEndByDate.Content = SchedulerResource.Msg_End_By;
            this.DoSave.Content = SchedulerResource.C_Save;
            this.DoRemove.Content = SchedulerResource.C_Remove;
            this.CurrentEvent_Details.ToolTip = SchedulerResource.Msg_Event_Detail;
        }
    }
}
