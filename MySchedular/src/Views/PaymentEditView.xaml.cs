/*
 * Labels and the OK and Cancel buttons of the payment edit window get their text from
 * AppResource.SchedulerResource, once InitializeComponent has created them in the constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for PaymentEditView.xaml
    /// </summary>
    public partial class PaymentEditView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentEditView"/> class.
        /// </summary>
        public PaymentEditView()
        {
            InitializeComponent();
            this.labelPaymentDate.Content = AppResource.SchedulerResource.Label_Payment_PaymentDate;
            this.labelInvoiceTotal.Content = AppResource.SchedulerResource.Label_Payment_InvoiceTotal;
            this.labelPaid.Content = AppResource.SchedulerResource.C_Paid;
            // The amount caption carries the currency symbol in parentheses, with no space before
            // the bracket: a caption "Amount" with symbol "$" would read "Amount($)".
            this.labelAmount.Content = AppResource.SchedulerResource.C_Pay_Amount + "(" + AppResource.SchedulerResource.C_CurrencySymbol + ")";
            this.labelPaymentType.Content = AppResource.SchedulerResource.Label_Payment_PaymentType;
            this.labelRemark.Content = AppResource.SchedulerResource.C_Remark;
            this.DoSave.Content = AppResource.SchedulerResource.C_Ok;
            this.DoCancel.Content = AppResource.SchedulerResource.C_Cancel;
        }
    }
}
