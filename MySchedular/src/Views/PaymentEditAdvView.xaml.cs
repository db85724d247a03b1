/*
 * Code-behind that labels the payment edit view's date, total, paid, amount, type and remark
 * fields and its two buttons with localized SchedulerResource text after InitializeComponent.
 */
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for PaymentEditAdvView.xaml
    /// </summary>
    public partial class PaymentEditAdvView
    {
        public PaymentEditAdvView()
        {
            InitializeComponent();

            labelPaymentDate.Content = SchedulerResource.Label_Payment_PaymentDate;
            labelInvoiceTotal.Content = SchedulerResource.Label_Payment_InvoiceTotal;
            labelPaid.Content = SchedulerResource.C_Paid;
            // The currency symbol follows the amount caption in parentheses, so a caption "Amount"
            // and symbol "$" give "Amount($)".
            labelAmount.Content = SchedulerResource.C_Pay_Amount + "(" + SchedulerResource.C_CurrencySymbol + ")";
            labelPaymentType.Content = SchedulerResource.Label_Payment_PaymentType;
            labelRemark.Content = SchedulerResource.C_Remark;
            DoSave.Content = SchedulerResource.C_Ok;
            DoCancel.Content = SchedulerResource.C_Cancel;
        }
    }
}
