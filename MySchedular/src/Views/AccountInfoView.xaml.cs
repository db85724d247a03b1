/*
 * Sets the text of a window's labels, two group boxes, four grid column headers and its password
 * button from SchedulerResource after the XAML has built them. The constructor does nothing else.
 */
using System.Windows;

using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for AccountInfoView.xaml
    /// </summary>
    public partial class AccountInfoView : Window
    {
        public AccountInfoView()
        {
            InitializeComponent();
            labelAsso.Content = SchedulerResource.Label_Asso_Resoruce;
            labelAccountName.Content = SchedulerResource.Label_Account_AccountName;
            labelStatus.Content = SchedulerResource.C_Status;
            labelLastLogin.Content = SchedulerResource.Label_Last_Login;
            // Group box headers get a space on each side of the resource text, unlike the labels.
            grpBoxRoles.Header = " " + SchedulerResource.C_Roles + " ";
            grpBoxPermissions.Header = " " + SchedulerResource.C_Permissions + " ";
            dgTextPermission.Header = SchedulerResource.C_Permission;
            dgTextDesc.Header = SchedulerResource.C_Description;
            dgTextRoleName.Header = SchedulerResource.C_Name;
            dgTextRoleDesc.Header = SchedulerResource.C_Description;
            // The button's tooltip and its content use the same resource string.
            DoChangePass.ToolTip = SchedulerResource.Btn_Account_ChangePassword;
            DoChangePass.Content = SchedulerResource.Btn_Account_ChangePassword;
        }
    }
}
