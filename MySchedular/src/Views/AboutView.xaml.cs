/*
 * Code-behind that puts localized SchedulerResource text on the About window's product label and
 * close button once the XAML controls exist.
 */
using System.Windows;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView
    {
        public AboutView()
        {
            InitializeComponent();

            InstalledProducts.Content = SchedulerResource.Label_About_InstalledProduct + ":";
            DoClose.Content = SchedulerResource.C_Ok;
        }
    }
}
