/*
 * Sets the window's Save and Cancel button text from SchedulerResource once InitializeComponent
 * has created the buttons.
 */
using System.Windows;

using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for CustRefEditView.xaml
    /// </summary>
    public partial class CustRefEditView : Window
    {
        public CustRefEditView()
        {
            InitializeComponent();
            DoSave.Content = SchedulerResource.C_Save;
            DoCancel.Content =  SchedulerResource.C_Cancel;
        }
    }
}
