/*
 * Code-behind for a WPF user control that, once its XAML tree is built, fills a label, a button
 * caption and two tooltips from localized resource strings.
 */
using System.Windows.Controls;
using AppResource;

namespace MySchedular.Views
{
    public partial class DoPaymentTabView : UserControl
    {
        public DoPaymentTabView()
        {
            // This must run first: it creates the named elements used below, which would still be
            // null before it.
            InitializeComponent();

            ChoosePaymentLabel.Content = SchedulerResource.Msg_Choose_Payment;
            PrintInvoice.Content = SchedulerResource.C_Print;

            PrintInvoice.ToolTip = SchedulerResource.Tip_Print_Invoice;
            BackToInvoice.ToolTip = SchedulerResource.Tip_Back_To_Invoice;
        }
    }
}
