/*
 * Code-behind for a refund window that, after loading its XAML, sets the prompt, refund label and
 * OK button text from AppResource.SchedulerResource and gives the select and unselect buttons
 * tooltips.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for InvoiceRefundView.xaml
    /// </summary>
    public partial class InvoiceRefundView : Window
    {
        public InvoiceRefundView()
        {
            InitializeComponent();
            this.labelItems.Content = AppResource.SchedulerResource.Msg_PleaseSelectItem;
            this.labelRefund.Content = AppResource.SchedulerResource.C_Refund;
            this.DoRefund.Content = AppResource.SchedulerResource.C_Ok;
            this.SelectItem.ToolTip= AppResource.SchedulerResource.C_Refund;
            this.UnSelectItem.ToolTip = AppResource.SchedulerResource.C_Cancel;
        }
    }
}
