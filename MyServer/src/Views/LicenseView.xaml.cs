/*
 * Sets the license window's captions from localized resources.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;
using Common.Util;

namespace MyServer.Views
{
    /// <summary>
    /// Interaction logic for LicenseView.xaml
    /// </summary>
    public partial class LicenseView : Window
    {
        public LicenseView()
        {
            InitializeComponent();
            // The heading joins the product and license strings with " & ", and the update button
            // also gets a tooltip.
            labelProductLicense.Content = SchedulerResource.C_Product + " & " + SchedulerResource.C_License;
            labelServer.Text = SchedulerResource.Prod_Server + ":";

            Buy.Content = SchedulerResource.Label_License_Buy;
            ChangeLicense.Content = SchedulerResource.C_Update;
            ChangeLicense.ToolTip = SchedulerResource.Btn_Loading_UpdateLicense;
        }
        

    }
}
