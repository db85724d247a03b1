/*
 * Code-behind for a working-hour tab. After loading its XAML controls, it gives the edit, create,
 * refresh and delete buttons localized tooltips; delete uses the remove text.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// ManageWorkHourTabView.xaml 的交互逻辑
    /// </summary>
    public partial class ManageWorkHourTabView : UserControl
    {
        public ManageWorkHourTabView()
        {
            InitializeComponent();

            this.DoEdit.ToolTip = SchedulerResource.C_Edit;
            this.DoCreate.ToolTip = SchedulerResource.C_New;
            this.DoRefresh.ToolTip = SchedulerResource.C_Refresh;
            this.DoDelete.ToolTip = SchedulerResource.C_Remove;
        }
    }
}
