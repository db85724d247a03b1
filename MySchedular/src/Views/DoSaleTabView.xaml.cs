/*
 * Code-behind for a user control. The constructor loads the XAML layout, then sets its navigation
 * and patient buttons' tooltips and its item-type and discount buttons' captions from the
 * scheduler resources, so the shown text follows the resource set.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    public partial class DoSaleTabView : UserControl
    {
        public DoSaleTabView()
        {
            // Must come first: it creates the named elements, and their fields stay null until it
            // runs.
            InitializeComponent();

            // Button tooltip
            this.DoPrevious.ToolTip    = AppResource.SchedulerResource.Tip_Goto_Appt;
            this.DoSaveAndNext.ToolTip = AppResource.SchedulerResource.Tip_Goto_Payment;
            this.OpenPatientSearch.ToolTip = AppResource.SchedulerResource.Tip_Appt_BtnPatientSele;
            this.ClearPatientSelect.ToolTip = AppResource.SchedulerResource.Tip_Clear_Patient_Select;
            
            this.btnNone.Content = AppResource.SchedulerResource.C_None;
            this.SelectProd.Content = AppResource.SchedulerResource.C_MerchDiz;
            this.SelectService.Content = AppResource.SchedulerResource.C_Service;
            this.SelectPreItem.Content = AppResource.SchedulerResource.C_PreItem;
            // This button's caption is a message string, not a short label.
            this.SelectBillableItem.Content = AppResource.SchedulerResource.Msg_Has_Billable_Item_Click;

            this.DoFivePerOff.Content = AppResource.SchedulerResource.Label_5PerOff;
            this.DoTenPerOff.Content = AppResource.SchedulerResource.Label_10PerOff;
            this.DoTwtyPerOff.Content = AppResource.SchedulerResource.Label_20PerOff;
            this.DoOtherOff.Content = AppResource.SchedulerResource.Label_OtherOff;
        }
    }
}
