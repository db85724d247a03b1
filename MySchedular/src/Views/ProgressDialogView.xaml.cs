/*
 * Code-behind for a window that loads its XAML layout and then sets its cancel button's caption
 * from the scheduler resources.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// ProgressDialogView.xaml 的互動邏輯
    /// </summary>
    public partial class ProgressDialogView : Window
    { 
        public ProgressDialogView()
        {
            InitializeComponent();

            this.DoCancel.Content = AppResource.SchedulerResource.C_Cancel;
        }
    }
}
