/*
 * Code-behind that sets localized captions, a tooltip and a watermark on the card search view's
 * controls from SchedulerResource once the XAML has loaded.
 */
using System.Windows;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for CardSearchView.xaml
    /// </summary>
    public partial class CardSearchView
    {
        public CardSearchView()
        {
            // The named controls are created by InitializeComponent, so it must run before any of
            // the assignments below.
            InitializeComponent();

            PatientName.ToolTip = SchedulerResource.Tip_App_InputCustomerName;
            PatientName.Watermark = SchedulerResource.C_CustomerName + "/" + SchedulerResource.C_FileNo;
            DoSearch.Content = SchedulerResource.C_Search;
            DoClear.Content = SchedulerResource.C_Clear;
            DoOk.Content = SchedulerResource.C_Ok;
            DoClose.Content = SchedulerResource.C_Close;
            
            txtBlock.Text = SchedulerResource.C_AndOr;
        }
    }
}
