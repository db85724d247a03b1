/*
 * Code-behind for the invoice item edit window. It only sets the save button caption from
 * SchedulerResource.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for InvoiceItemEditView.xaml
    /// </summary>
    public partial class InvoiceItemEditView : Window
    {
        public InvoiceItemEditView()
        {
            InitializeComponent();
            DoSave.Content = AppResource.SchedulerResource.C_Save;
        }
    }
}
