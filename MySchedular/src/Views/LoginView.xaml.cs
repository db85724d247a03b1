/*
 * Login window code-behind that puts localized captions on its labels and buttons, and opens
 * hyperlinks clicked in the window outside the application.
 */
using System;
using System.Diagnostics;
using System.Windows;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for LoginView.xaml
    /// </summary>
    public partial class LoginView : Window
    {
        public LoginView()
        {
            InitializeComponent();

            labelUserName.Content = SchedulerResource.C_UserName + ":";
            labelPassword.Content = SchedulerResource.C_Password + ":";

            DoClose.Content = SchedulerResource.C_Close;
            DoLogin.Content = SchedulerResource.C_Login;
            DoLogin.ToolTip = SchedulerResource.C_Login;
        }

        /// <summary>
        /// Passes the link's absolute URI to Process.Start so the system's registered handler opens
        /// it; setting Handled stops the navigate request from being routed further.
        /// </summary>
        private void Hyperlink_RequestNavigate_1(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri));
            e.Handled = true;
        }
    }
}
