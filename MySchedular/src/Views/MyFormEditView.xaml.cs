/*
 * Takes the Save and Cancel button captions from SchedulerResource, assigned after
 * InitializeComponent creates those buttons.
 */
using System.Windows;

using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for MyFormEditView.xaml
    /// </summary>
    public partial class MyFormEditView : Window
    {
        public MyFormEditView()
        {
            InitializeComponent();
            DoSave.Content = SchedulerResource.C_Save;
            DoCancel.Content =  SchedulerResource.C_Cancel;
        }
    }
}
