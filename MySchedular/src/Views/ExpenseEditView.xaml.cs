/*
 * Code-behind for the expense edit window. It sets the save and cancel button captions and the
 * amount and branch labels from SchedulerResource.
 */
using AppResource;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ExpenseEditView.xaml
    /// </summary>
    public partial class ExpenseEditView : Window
    {
        public ExpenseEditView()
        {
            InitializeComponent();
            DoSave.Content = SchedulerResource.C_Save;
            DoCancel.Content = SchedulerResource.C_Cancel;
            labelAmount.Content = SchedulerResource.C_Amount;
            labelBranch.Content = SchedulerResource.C_Branch;
        }
    }
}
