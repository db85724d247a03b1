/*
 * Code-behind for an edit window: after InitializeComponent builds the XAML it sets the name,
 * background color, display and enabled labels and the save and cancel button captions from
 * AppResource.SchedulerResource.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for PayMethodEditView.xaml
    /// </summary>
    public partial class PayMethodEditView : Window
    {
        public PayMethodEditView()
        {
            InitializeComponent();
            this.labelName.Content = AppResource.SchedulerResource.C_Name;
            this.labelBkColor.Content = AppResource.SchedulerResource.Label_Bk_Color;
            this.labelDisplay.Content = AppResource.SchedulerResource.Label_DisplayAs;
            this.DoSave.Content = AppResource.SchedulerResource.C_Save;
            this.DoCancel.Content = AppResource.SchedulerResource.C_Cancel;
            this.enableLabel.Content = AppResource.SchedulerResource.C_Enabled;
        }
    }
}
