/*
 * Fills the text of a tab control's labels, buttons, tooltip, two titled elements and help text
 * from SchedulerResource once the XAML is loaded, so the displayed strings come from the resource
 * class rather than from the markup.
 */
using System.Windows.Controls;
using System.Windows.Input;

using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ARManageTabView.xaml
    /// </summary>
    public partial class ARManageTabView : UserControl
    {
        public ARManageTabView()
        {
            // This must run first, because it creates the named elements that the lines below
            // assign to.
            InitializeComponent();
            labelARSum.Content = SchedulerResource.Label_ARReport;
            labelDateFrom.Content = SchedulerResource.C_DateFrom + ":";
            labelDateTo.Content = SchedulerResource.C_DateTo + ":";
            DoSearch.Content = SchedulerResource.C_Search ;
            DoClear.Content = SchedulerResource.C_Reset ;
            DoPdf.ToolTip = SchedulerResource.Tip_OpenInPdf ;
            Key.Title = SchedulerResource.C_Name ;
            Value.Title = SchedulerResource.C_Amount ;
            HelpMsg_AR_1.Text = SchedulerResource.Msg_ARReport_Help1 ;
        }
    }
}
