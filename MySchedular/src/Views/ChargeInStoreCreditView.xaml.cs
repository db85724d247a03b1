using System.Windows;

using AppResource;
 

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ChargeInStoreCreditView.xaml
    /// </summary>
    public partial class ChargeInStoreCreditView : Window
    {
        public ChargeInStoreCreditView()
        {
            InitializeComponent();
            // The button shows only "...", so this tooltip is its only localized description.
            OpenPatientSearchView.ToolTip = SchedulerResource.DisplayName_PatientSearch;
            // The Print Receipt button keeps its fixed XAML text; the Amount label shows the model's
            // LabelAmount.
            labelCust.Content = SchedulerResource.C_Customer;
            labelPaymentType.Content = SchedulerResource.Label_Payment_PaymentType;
            labelRemark.Content = SchedulerResource.C_Remark;
            DoSave.Content = SchedulerResource.C_Ok;
            DoCancel.Content = SchedulerResource.C_Close ;
             

        }
    }
}
