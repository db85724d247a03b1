/*
 * Code-behind for a resource information tab. After loading its XAML controls, it sets localized
 * tooltips on five buttons and captions on two labels.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// ResourceInfoTabView.xaml 的交互逻辑
    /// </summary>
    public partial class ResourceInfoTabView : UserControl
    {
        public ResourceInfoTabView()
        {
            InitializeComponent();

            // The main edit button uses the modify text, which leaves the plain edit text for the
            // work-hour button below.
            this.DoEdit.ToolTip = SchedulerResource.C_Modify;
            this.DoActivate.ToolTip = SchedulerResource.C_Enable;
            this.DeActivate.ToolTip = SchedulerResource.C_Disable;
            this.DoRefresh.ToolTip = SchedulerResource.C_Refresh;
            this.DoEditWorkHour.ToolTip = SchedulerResource.C_Edit;

            this.lalelWorkHour.Content = SchedulerResource.C_WorkingHour;
            this.labelInfo.Content = SchedulerResource.C_Info;
        }
    }
}
