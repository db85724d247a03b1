/*
 * Code-behind for a tab control that, after InitializeComponent builds its XAML, gives its edit,
 * new, remove and refresh buttons tooltips from AppResource.SchedulerResource; button captions are
 * not set here.
 */
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;


namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ManageTaxTabView.xaml
    /// </summary>
    public partial class ManageTaxTabView : UserControl
    {
        public ManageTaxTabView()
        {
            InitializeComponent();
            this.DoEdit.ToolTip = AppResource.SchedulerResource.C_Edit;
            this.DoCreate.ToolTip = AppResource.SchedulerResource.C_New;
            this.DoRemove.ToolTip = AppResource.SchedulerResource.C_Remove;
            this.DoRefresh.ToolTip = AppResource.SchedulerResource.C_Refresh;
        }
    }
}
