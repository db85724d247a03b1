/*
 * Sets the captions and tooltips of the view's login labels and buttons from the SchedulerResource
 * strings, right after the XAML-defined controls are built.
 */
using System.Windows;
using AppResource;

namespace Start.Views
{
    /// <summary>
    /// Interaction logic for LoadingView.xaml
    /// </summary>
    public partial class LoadingView
    {
        public LoadingView()
        {
            // This has to run before the assignments below, because the named controls are only
            // created when the XAML is loaded.
            InitializeComponent();
            this.labelUserName.Content = AppResource.SchedulerResource.C_UserName + ":";
            this.labelPassword.Content = AppResource.SchedulerResource.C_Password + ":";
            this.Continue.Content = AppResource.SchedulerResource.C_Continue;
            this.DoClose.Content = AppResource.SchedulerResource.C_Close;
            this.DoLogin.Content = AppResource.SchedulerResource.C_Login;
            this.Register.Content = AppResource.SchedulerResource.Btn_Loading_UpdateLicense;
            this.Continue.ToolTip = AppResource.SchedulerResource.C_Continue;
            this.DoLogin.ToolTip = AppResource.SchedulerResource.C_Login;
        }
    }
}
