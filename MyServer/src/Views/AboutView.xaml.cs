/*
 * Sets the About window's captions from localized resources, adding a colon after the
 * installed-products label.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;
using Common.Util;

namespace MyServer.Views
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView : Window
    {
        public AboutView()
        {
            InitializeComponent();
            // The named controls exist only after InitializeComponent has run.
            InstalledProducts.Content = SchedulerResource.Label_About_InstalledProduct + ":";
            DoClose.Content = SchedulerResource.C_Ok;
        }
    
    }
}
