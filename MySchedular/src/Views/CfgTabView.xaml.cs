/*
 * Builds the scheduler settings tab's captions from localized strings in SchedulerResource. The
 * constructor loads the XAML layout and then sets the text of group box headers, field labels, the
 * save button and an info label.
 */
using System;
using System.Windows.Controls;
using AppResource;

namespace MySchedular.Views
{
  public partial class CfgTabView : UserControl
  {
    public CfgTabView()
    {
      // This must run first: it creates the named controls from the XAML, and before it those
      // fields are null, so every assignment below would throw.
      InitializeComponent();

      // Both group box headers get one space added on each side of the resource text.
      grpBoxColorLayout.Header = " " + SchedulerResource.Header_Cfg_ColorLayout + " ";
      grpBoxScheduler.Header = " " + SchedulerResource.C_Scheduler_Display + " ";

      labelSchedulerDisplayRange.Content = SchedulerResource.Label_SchedulerDisplayRange;
      labelNewAppt.Content = SchedulerResource.Label_Cfg_New;
      labelCheckIn.Content = SchedulerResource.C_CustomerCheckIn;
      labelClosed.Content = SchedulerResource.C_Finished;
      labelBilled.Content = SchedulerResource.C_Billed;
      labelPaid.Content = SchedulerResource.C_Paid;
      labelCancelled.Content = SchedulerResource.C_Cancelled;
      labelHasBalance.Content = SchedulerResource.Label_Cfg_HasBalance;

      labelSchColWidth.Content = SchedulerResource.Label_Cfg_ColWidth;
      labelSchHeaderHeight.Content = SchedulerResource.Label_Cfg_HeaderHeight;
      labelSchRowHeight.Content = SchedulerResource.Label_Cfg_RowHeight;
      labelSchTimeScale.Content = SchedulerResource.Label_Cfg_TimeScale;
      labelColHeadBG.Content = SchedulerResource.Label_Cfg_ColHeadBackground;
      labelPeakTimeBG.Content = SchedulerResource.Label_Cfg_PeakTimeBackground;
      labelOffPeakTimeBG.Content = SchedulerResource.Label_Cfg_OffPeakTimeBackground;

      SaveCfg.Content = SchedulerResource.C_Save;
      // The two info messages are joined with Environment.NewLine, so the label shows them on
      // separate lines.
      labelSchInfo.Content = SchedulerResource.Msg_Cfg_SchTimeInfo1 +
                              Environment.NewLine +
                              SchedulerResource.Msg_Cfg_SchTimeInfo2;
      // A colon is appended to the resource text, so a value of From is shown as From:.
      labelFrom.Content = SchedulerResource.C_From + ":";
      labelTo.Content = SchedulerResource.C_To + ":";

      labelApptTooltip.Content = SchedulerResource.Label_Appt_Tooltip;
    }
  }
}
