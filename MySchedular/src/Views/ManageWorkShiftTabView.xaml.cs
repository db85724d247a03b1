/*
 * Code-behind for a work-shift tab. After loading its XAML controls, it assigns localized tooltips
 * to the edit, create, refresh and delete buttons, then to the shift-wide action buttons.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// ManageWorkShiftTabView.xaml 的交互逻辑
    /// </summary>
    public partial class ManageWorkShiftTabView : UserControl
    {
        public ManageWorkShiftTabView()
        {
            InitializeComponent();

            this.DoEdit.ToolTip = SchedulerResource.C_Edit;
            this.DoCreate.ToolTip = SchedulerResource.C_New;
            this.DoRefresh.ToolTip = SchedulerResource.C_Refresh;
            this.DoDelete.ToolTip = SchedulerResource.C_Remove;

            // Bulk publish and unpublish buttons; ShowMagic shows the generic action text.
            this.PublishAll.ToolTip = SchedulerResource.C_Publish_All;
            this.UnPublishAll.ToolTip = SchedulerResource.C_UnPublish_All;
            this.ShowMagic.ToolTip = SchedulerResource.C_Action;
        }
    }
}
