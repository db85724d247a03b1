/*
 * Sets the visible text of the invoice management tab when it is constructed. Labels, buttons,
 * grid column titles and two help lines all take their strings from AppResource.SchedulerResource,
 * overwriting whatever text the XAML markup gives them.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for InvoiceManageTabView.xaml
    /// </summary>
    public partial class InvoiceManageTabView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InvoiceManageTabView"/> class.
        /// </summary>
        public InvoiceManageTabView()
        {
            // InitializeComponent builds the elements named in the XAML and assigns their fields.
            // The assignments below need it to run first, because until then those fields are null
            // and each line would throw.
            InitializeComponent();
            this.labelInvoice.Content = AppResource.SchedulerResource.C_Invoice;
            // The colon is appended here rather than taken from the resource, so a caption "From"
            // shows as "From:". The button captions below get no colon.
            this.labelDateFrom.Content = AppResource.SchedulerResource.C_DateFrom + ":";
            this.labelDateTo.Content = AppResource.SchedulerResource.C_To + ":";
            this.labelShow.Content = AppResource.SchedulerResource.C_Show + ":";
            this.DoSearch.Content = AppResource.SchedulerResource.C_Search;
            this.DoClear.Content = AppResource.SchedulerResource.C_Reset;
            this.OpenInvoice.Content = AppResource.SchedulerResource.C_Open;
            this.DoPayment.Content = AppResource.SchedulerResource.C_Pay;
            this.DoDelete.Content = AppResource.SchedulerResource.C_Delete;
            // These grid columns take their caption through a Title property rather than Header.
            this.colBalance.Title = AppResource.SchedulerResource.C_Balance;
            this.colBillTo.Title = AppResource.SchedulerResource.Title_Invoice_BillTo;
            this.colInvoiceDate.Title = AppResource.SchedulerResource.Title_Invoice_InvoiceDate;
            this.colInvoiceTotal.Title = AppResource.SchedulerResource.Label_Payment_InvoiceTotal;
            this.colInvoiceNo.Title = AppResource.SchedulerResource.C_InvoiceNo;
            this.colComments.Title = AppResource.SchedulerResource.C_Comments;
            this.colPaid.Title = AppResource.SchedulerResource.C_Paid;
            this.colRemark.Title = AppResource.SchedulerResource.C_Remark;
            this.HelpMsg_1.Text = AppResource.SchedulerResource.Msg_Invoice_Help1;
            this.HelpMsg_2.Text = AppResource.SchedulerResource.Msg_Invoice_Help2;
        }
    }
}
