/*
 * Sets the password-change window's label and button texts from SchedulerResource strings, after
 * the XAML controls they belong to have been created.
 */
using AppResource;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// AccountChangePassView.xaml 的交互逻辑
    /// </summary>
    public partial class AccountChangePassView : System.Windows.Window
    {
        public AccountChangePassView()
        {
            InitializeComponent();
            // Only the account name label gets a trailing colon; the two new-password labels use
            // the resource text unchanged.
            labelAccountName.Content = SchedulerResource.Label_Account_AccountName + ":";
            labelNewPass.Content = SchedulerResource.Label_Accout_NewPass;
            labelNewPassAgain.Content = SchedulerResource.Label_Accout_NewPassAgain;
            DoCancel.Content = SchedulerResource.C_Cancel;
            DoSave.Content = SchedulerResource.C_Save;
        }
    }
}
