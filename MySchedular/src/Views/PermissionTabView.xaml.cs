/*
 * Captions the permission tab once the XAML loads: the group box header gets a space on each side
 * of its text, and the two grid columns read name and description.
 */
using System.Windows.Controls;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for PermissionTabView.xaml
    /// </summary>
    public partial class PermissionTabView : UserControl
    {
        public PermissionTabView()
        {
            InitializeComponent();
            grpBoxPermissions.Header = " " + SchedulerResource.C_Permission + " ";

            this.dgTextPermission.Header = SchedulerResource.C_Name;
            this.dgTextPermissionDesc.Header = SchedulerResource.C_Description;
        }
    }
}
