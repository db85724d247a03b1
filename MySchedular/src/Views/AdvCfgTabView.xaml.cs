/*
 * Fills the advanced-settings tab's warning label and database entry-number group header with
 * localized text after InitializeComponent has created those named controls; the header is padded
 * with a space on each side.
 */
using Caliburn.Micro;
using MySchedular.Com;
using MySchedular.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for AdvCfgTabView.xaml
    /// </summary>
    public partial class AdvCfgTabView : UserControl
    {
        public AdvCfgTabView()
        {
            InitializeComponent();
            labelWarning.Content = AppResource.SchedulerResource.Msg_AdvCfg_Warning;
            grpBoxDBEntryNum.Header = " " + AppResource.SchedulerResource.Header_AdvCfg_DBENtryNumber + " ";
        }
    }
}
