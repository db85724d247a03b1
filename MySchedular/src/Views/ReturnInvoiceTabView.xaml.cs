using System.Windows.Controls;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ReturnInvoiceTabView.xaml
    /// </summary>
    public partial class ReturnInvoiceTabView : UserControl
    {
        public ReturnInvoiceTabView()
        {
            InitializeComponent();
            this.labelOriInvoiceNo.Content = SchedulerResource.C_InvoiceNo + ":";
            this.LoadInvoice.Content = SchedulerResource.C_Load;
            this.labelReturnInvoiceNo.Content = SchedulerResource.C_RefundInvoice + ":";
            this.labelOriSaleRecords.Content = SchedulerResource.C_SaleRecord;
            this.labelSaleRecords.Content = SchedulerResource.C_Returned;
            // The arrow buttons keep their XAML content; only their tooltips are set here.
            this.AddReturnItem.ToolTip = SchedulerResource.C_Add;
            this.RemoveReturnItem.ToolTip = SchedulerResource.C_Remove;
            this.CreateReturnInvoice.Content = SchedulerResource.C_RefundInvoice;
            this.PrintInvoice.Content = SchedulerResource.C_Print;
            this.PrintInvoice.ToolTip = SchedulerResource.Tip_Print_Invoice;
            // The payment caption sits beside the currency sign inside the button.
            this.txtPayment.Text = SchedulerResource.C_Payment;
        }
    }
}
