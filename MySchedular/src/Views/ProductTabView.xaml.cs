/*
 * Sets the product tab's detail label caption; its create, edit and refresh buttons get only
 * tooltips from SchedulerResource, leaving their XAML content as it is.
 */
using System.Windows.Controls;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ProductTabView.xaml
    /// </summary>
    public partial class ProductTabView : UserControl
    {
        public ProductTabView()
        {
            InitializeComponent();
            this.labelDetail.Content = SchedulerResource.C_Detail;
            this.DoCreate.ToolTip = SchedulerResource.C_New;
            this.DoEdit.ToolTip = SchedulerResource.C_Edit;
            this.RefreshData.ToolTip = SchedulerResource.C_Refresh;
        }
    }
}
