/*
 * Code-behind of the license window. Once InitializeComponent has built the XAML elements, the
 * constructor fills labels, button captions and a tooltip from localized SchedulerResource
 * strings.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// LicenseView.xaml 的交互逻辑
    /// </summary>
    public partial class LicenseView : Window
    {
        public LicenseView()
        {
            InitializeComponent();
            // The header joins two resource strings with " & ", and the product labels get a
            // trailing colon.
            labelProductLicense.Content = AppResource.SchedulerResource.C_Product + " & " + AppResource.SchedulerResource.C_License;
            labelBasic.Text = AppResource.SchedulerResource.Prod_Basic + ":";
            labelServer.Text = AppResource.SchedulerResource.Prod_Server + ":";
            Buy.Content = AppResource.SchedulerResource.Label_License_Buy;

            ChangeLicense.Content = AppResource.SchedulerResource.C_Update;
            ChangeLicense.ToolTip = AppResource.SchedulerResource.Btn_Loading_UpdateLicense;
        }
    }
}
