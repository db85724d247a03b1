/*
 * Code-behind for a tab control that, once InitializeComponent builds its XAML, gives the edit,
 * new, remove and refresh buttons tooltips from AppResource.SchedulerResource; no button captions
 * are set here.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;


namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ManagePayMethodTabView.xaml
    /// </summary>
    public partial class ManagePayMethodTabView : UserControl
    {
        public ManagePayMethodTabView()
        {
            InitializeComponent();
            this.DoEdit.ToolTip = AppResource.SchedulerResource.C_Edit;
            this.DoCreate.ToolTip = AppResource.SchedulerResource.C_New;
            this.DoRemove.ToolTip = AppResource.SchedulerResource.C_Remove;
            this.DoRefresh.ToolTip = AppResource.SchedulerResource.C_Refresh;
        }
    }
}
