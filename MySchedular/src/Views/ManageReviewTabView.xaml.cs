/*
 * Gives the Edit and Refresh buttons tooltips from SchedulerResource after InitializeComponent.
 * Their content stays as the XAML defines it.
 */
using System.Windows.Controls;

using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ManageReviewTabView.xaml
    /// </summary>
    public partial class ManageReviewTabView : UserControl
    {
        public ManageReviewTabView()
        {
            InitializeComponent();
            DoEdit.ToolTip = SchedulerResource.C_Edit;
            DoRefresh.ToolTip = SchedulerResource.C_Refresh;
        }
    }
}
