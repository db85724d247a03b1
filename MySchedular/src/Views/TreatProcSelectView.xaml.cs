/*
 * Sets this selection window's cancel and save button captions from SchedulerResource once
 * InitializeComponent has created the buttons.
 */
using AppResource;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// TreatProcSelectView.xaml 的交互逻辑
    /// </summary>
    public partial class TreatProcSelectView : Window
    {
        public TreatProcSelectView()
        {
            InitializeComponent();
            this.DoCancel.Content = SchedulerResource.C_Cancel;
            this.DoSave.Content = SchedulerResource.C_Save;
        }
    }
}
