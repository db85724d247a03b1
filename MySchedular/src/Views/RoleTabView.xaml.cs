/*
 * Code-behind for a user control with a roles group and a permissions group. After loading the
 * XAML, the constructor sets group headers, grid column headers, field labels and its action
 * buttons' captions and tooltips from the scheduler resources.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for RoleTabView.xaml
    /// </summary>
    public partial class RoleTabView : UserControl
    {
        public RoleTabView()
        {
            // Has to run before the assignments below, which need the named elements it creates.
            InitializeComponent();

            // A space on each side keeps the header text apart from the group box border.
            this.grpBoxRoles.Header      = " " + AppResource.SchedulerResource.C_Roles + " ";
            this.grpBoxPermissions.Header = " " + AppResource.SchedulerResource.C_Modify + " ";

            this.dgTextName.Header       = AppResource.SchedulerResource.C_Name;
            this.dgTextActive.Header     = AppResource.SchedulerResource.C_Enabled;
            this.dgTextCreate.Header     = AppResource.SchedulerResource.Header_Account_CreateLastModify;
            this.dgTextRoleDesc.Header   = AppResource.SchedulerResource.C_Description;

            // Each field label gets a colon appended to its resource string.
            this.labelName.Content        = AppResource.SchedulerResource.C_Name + ":";
            this.labelDesc.Content        = AppResource.SchedulerResource.C_Description + ":";
            this.labelPermissions.Content = AppResource.SchedulerResource.C_Permissions + ":";

            // The permission grid reuses the Name and Description strings of the role grid.
            this.dgTextPermission.Header      = AppResource.SchedulerResource.C_Name;
            this.dgTextPermissionDesc.Header  = AppResource.SchedulerResource.C_Description;

            this.DoDelete.Content = AppResource.SchedulerResource.C_Delete;
            this.DoDelete.ToolTip = AppResource.SchedulerResource.Tip_Role_Delete;
            this.DoDisable.Content = AppResource.SchedulerResource.C_Disable;
            this.DoDisable.ToolTip = AppResource.SchedulerResource.Tip_Role_Disable;
            this.DoEnable.Content = AppResource.SchedulerResource.C_Enable;
            this.DoEnable.ToolTip = AppResource.SchedulerResource.Tip_Role_Enable;
            this.DoNew.Content = AppResource.SchedulerResource.C_New;
            this.DoNew.ToolTip = AppResource.SchedulerResource.Tip_Role_New;
            this.DoSave.Content = AppResource.SchedulerResource.C_Save;
            this.DoSave.ToolTip = AppResource.SchedulerResource.Tip_Role_Save;

        }
    }
}
