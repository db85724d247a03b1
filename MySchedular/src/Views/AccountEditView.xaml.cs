/*
 * Fills in the account edit window's labels, hint texts, group box headers, grid column headers
 * and the save button tooltip with SchedulerResource strings once the XAML-defined controls exist.
 */
using AppResource;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// AccountEditView.xaml 的交互逻辑
    /// </summary>
    public partial class AccountEditView : System.Windows.Window
    {
        public AccountEditView()
        {
            // Has to run first, because the named controls assigned below are created by this call
            // and would otherwise still be null.
            InitializeComponent();
            labelAsso.Content = SchedulerResource.Label_Asso_Resoruce;
            labelAccountName.Content = SchedulerResource.Label_Account_AccountName;
            labelPassword.Content = SchedulerResource.C_Password;
            labelReenter.Content = SchedulerResource.Label_Accout_PassAgain;
            labelActive.Content = SchedulerResource.C_Active;
            labelUserTip.Content = SchedulerResource.Tip_Account_UserNameHint;
            labelPasswordTip.Content = SchedulerResource.Tip_Account_PasswordHint;
            // Group box headers get one space on each side of the resource text; labels and column
            // headers do not.
            grpBoxRoles.Header = " " + SchedulerResource.C_Roles + " ";
            grpBoxPermissions.Header = " " + SchedulerResource.C_Permissions + " ";
            dgTextPermission.Header = SchedulerResource.C_Permission;
            dgTextDesc.Header = SchedulerResource.C_Description;
            // The save button receives only a tooltip in this constructor; its content is not set
            // here.
            DoSave.ToolTip = SchedulerResource.C_Save;
            dgTextRoleName.Header = SchedulerResource.C_Name;
            dgTextRoleActive.Header = SchedulerResource.C_IfActive;
            dgTextRoleDesc.Header = SchedulerResource.C_Description;
        }
    }
}
