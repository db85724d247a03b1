/*
 * Fills in the payment management tab's text after InitializeComponent has run. Filter labels get
 * an appended colon, and action buttons, tooltips, column captions of two kinds and two help lines
 * are also set, all read from AppResource.SchedulerResource. Only the constructor is shown, and it
 * neither reads back nor reacts to these controls.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for PaymentManageTabView.xaml
    /// </summary>
    public partial class PaymentManageTabView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PaymentManageTabView"/> class.
        /// </summary>
        public PaymentManageTabView()
        {
            // This must come first, because the named controls assigned below are set only once
            // the XAML has been loaded.
            InitializeComponent();
            this.labelPayment.Content = AppResource.SchedulerResource.C_Payment;
            this.labelDateFrom.Content = AppResource.SchedulerResource.C_DateFrom + ":";
            this.labelDateTo.Content = AppResource.SchedulerResource.C_DateTo + ":";
            this.labelCustomerName.Content = AppResource.SchedulerResource.C_CustomerName + ":";
            this.labelCustomerID.Content = AppResource.SchedulerResource.Label_Payment_CustomerID + ":";
            this.DoSearch.Content = AppResource.SchedulerResource.C_Search;
            this.DoClear.Content = AppResource.SchedulerResource.C_Reset;
            this.DoOpen.Content = AppResource.SchedulerResource.C_Open;
            this.btnDetail.Content = AppResource.SchedulerResource.C_Detail;
            this.btnSummary.Content = AppResource.SchedulerResource.C_Summary;

            // Tooltips are set separately from the captions. sbtnPdf gets a tooltip but no caption
            // here, and it shares the detail tooltip with btnDetail, so both show the same hint.
            this.DoOpen.ToolTip = AppResource.SchedulerResource.Tip_Payment_Open;
            this.sbtnPdf.ToolTip = AppResource.SchedulerResource.Tip_Payment_Detail;
            this.btnDetail.ToolTip = AppResource.SchedulerResource.Tip_Payment_Detail;
            this.btnSummary.ToolTip = AppResource.SchedulerResource.Tip_Payment_Summary;

            this.colAmount.Title = AppResource.SchedulerResource.C_Amount;
            this.colInvoiceNo.Title = AppResource.SchedulerResource.C_InvoiceNo;
            this.colNote.Title = AppResource.SchedulerResource.C_Note;
            this.colPaidBy.Title = AppResource.SchedulerResource.Title_Payment_Paidby;
            this.colTransDate.Title = AppResource.SchedulerResource.Title_Payment_TransactionDate;
            this.colTransType.Title = AppResource.SchedulerResource.Title_Payment_TRansactionType;
            // These two columns are captioned through Header instead of Title, unlike the columns
            // above, so they are a different column type.
            this.dgTextSum.Header = AppResource.SchedulerResource.C_Sum;
            this.dgTextType.Header = AppResource.SchedulerResource.C_Type;
            this.HelpMsg_1.Text = AppResource.SchedulerResource.Msg_Payment_Help1;
            this.HelpMsg_2.Text = AppResource.SchedulerResource.Msg_Payment_Help2;
        }
    }
}
