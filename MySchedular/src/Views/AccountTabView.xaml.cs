/*
 * Localizes the account management tab: the permission, account and role group boxes, the column
 * headers of their grids, and the change-password, new, enable, disable and modify buttons, each
 * of which gets both a caption and a tooltip from SchedulerResource.
 */
using AppResource;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// AccountTabView.xaml 的交互逻辑
    /// </summary>
    public partial class AccountTabView : UserControl
    {
        public AccountTabView()
        {
            // Must come before the assignments below, since the named controls they use are
            // created by this call.
            InitializeComponent();
            // The permissions and accounts headers are padded with a space on each side, while the
            // roles header further down is assigned without padding.
            this.grpBoxPermissions.Header = " " + SchedulerResource.C_Permissions + " ";
            this.grpBoxAccounts.Header = " " + SchedulerResource.C_Accounts + " ";
            this.dgTextAsso.Header = SchedulerResource.Label_Asso_Resoruce;
            this.dgTextActive.Header = SchedulerResource.C_IfActive;
            this.dgTextCreate.Header = SchedulerResource.Header_Account_CreateLastModify;
            this.dgTextDesc.Header = SchedulerResource.C_Description;
            this.grpBoxRoles.Header = SchedulerResource.C_Roles;
            this.dgTextLogin.Header = SchedulerResource.Header_Account_LastLogin;
            this.dgTextName.Header = SchedulerResource.C_Name;
            // The role and permission name columns reuse the same C_Name resource as the account
            // name column, so editing that string renames all three headers.
            this.dgTextRoleName.Header = SchedulerResource.C_Name;
            this.dgTextRoleActive.Header = SchedulerResource.C_IfActive;
            this.DoChangePass.Content = SchedulerResource.Btn_Account_ChangePassword;
            this.DoChangePass.ToolTip = SchedulerResource.Tip_Account_ChangePass;
            this.DoCreate.Content = SchedulerResource.C_New;
            this.DoCreate.ToolTip = SchedulerResource.Tip_Account_New;
            this.DoEnable.Content = SchedulerResource.C_Enable;
            this.DoEnable.ToolTip = SchedulerResource.Tip_Account_Enable;
            this.DoDisable.Content = SchedulerResource.C_Disable;
            this.DoDisable.ToolTip = SchedulerResource.Tip_Account_Disable;
            this.DoModify.Content = SchedulerResource.C_Modify;
            this.DoModify.ToolTip = SchedulerResource.Tip_Account_Modify;
            this.dgTextPermissionName.Header = SchedulerResource.C_Name;
            this.dgTextPermissionDesc.Header = SchedulerResource.C_Description;
        }
    }
}
