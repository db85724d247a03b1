/*
 * Captions the tax tab's detail label and its edit, delete and new buttons from SchedulerResource;
 * the new button's text is prefixed with a single space.
 */
using System.Windows.Controls;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// TaxTabView.xaml 的交互逻辑
    /// </summary>
    public partial class TaxTabView : UserControl
    {
        public TaxTabView()
        {
            this.InitializeComponent();
            this.labelDetail.Content = SchedulerResource.C_Detail;
            this.DoEdit.Content = SchedulerResource.C_Edit;
            this.DoDelete.Content = SchedulerResource.C_Delete;
            this.DoNew.Content = " " + SchedulerResource.C_New;
            
        }
    }
}
