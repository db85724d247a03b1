/*
 * Sets this window's cancel and save button captions from SchedulerResource after
 * InitializeComponent has created the buttons.
 */
using AppResource;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// TreatProcEditView.xaml 的交互逻辑
    /// </summary>
    public partial class TreatProcEditView : Window
    {
        public TreatProcEditView()
        {
            InitializeComponent();
            this.DoCancel.Content = SchedulerResource.C_Cancel;
            this.DoSave.Content = SchedulerResource.C_Save;
        }
    }
}
