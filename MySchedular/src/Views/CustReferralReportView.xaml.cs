/*
 * Fills the customer referral report window's captions from SchedulerResource once the XAML has
 * loaded: the start and end date labels get a trailing colon, and the period prompt and the OK and
 * Close buttons get their text.
 */
using System.Windows;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// CustReferralReportView.xaml 的交互逻辑
    /// </summary>
    public partial class CustReferralReportView : Window
    {
        public CustReferralReportView()
        {
            this.InitializeComponent();
            labelStartDate.Content = SchedulerResource.Label_Start_Date + ":";
            labelEndDate.Content = SchedulerResource.Label_End_Date + ":";

            this.labelSelectPeriod.Content = SchedulerResource.Msg_Select_Period;
            this.DoOk.Content = SchedulerResource.C_Ok;
            this.DoClose.Content = SchedulerResource.C_Close;
        }
    }
}
