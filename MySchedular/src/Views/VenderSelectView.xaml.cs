/*
 * Code-behind for the branch selection window. It sets the select button caption from
 * SchedulerResource.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for VenderSelectView.xaml
    /// </summary>
    public partial class VenderSelectView : Window
    {
        public VenderSelectView()
        {
            InitializeComponent();
            SelectAppCfg.Content = AppResource.SchedulerResource.C_Application;
        }
    }
}
