/*
 * Code-behind for the loading window. Once InitializeComponent has built the XAML, it sets the
 * Close and Continue captions and the Continue tooltip from SchedulerResource.
 */
using System.Windows;
using System.Windows.Controls;

namespace MyServer.Views
{
    /// <summary>
    /// LoadingView.xaml 的交互逻辑
    /// </summary>
    public partial class LoadingView : Window
    {
        public LoadingView()
        {
            InitializeComponent();
            
            DoClose.Content = AppResource.SchedulerResource.C_Close;
            DoContinue.Content = AppResource.SchedulerResource.C_Continue;
            DoContinue.ToolTip = AppResource.SchedulerResource.C_Continue;
        }
    }
}
