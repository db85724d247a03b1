/*
 * Code-behind for the shift plan edit window, which sets its title, save, cancel and description
 * texts from localized resources after InitializeComponent.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace MySchedular.Views {
    public partial class ShiftPlanEditView : Window {

        public ShiftPlanEditView() {
            InitializeComponent();
            labelTitle.Content = AppResource.SchedulerResource.C_Plan_Title;
            DoSave.Content = AppResource.SchedulerResource.C_Save;
            DoCancel.Content = AppResource.SchedulerResource.C_Cancel;
            labelDesc.Content = AppResource.SchedulerResource.C_Description;
        }
    }
}
