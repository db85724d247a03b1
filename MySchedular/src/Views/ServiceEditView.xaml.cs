/*
 * Edit window whose constructor writes SchedulerResource strings into its labels and save and
 * cancel buttons, building some captions by joining strings.
 */
namespace MySchedular.Views {
    using System.Windows;
    using System.Windows.Controls;
    using AppResource;

    public partial class ServiceEditView : Window {

        /// <summary>    
        /// Initializes a new instance of the <see cref="ServiceEditView"/> class.    
        /// </summary>    
        public ServiceEditView() {
            // Must come before the assignments, since the labels and buttons exist only after XAML
            // loading.
            InitializeComponent();

            // The service-name caption is two strings joined with no separator, so any space must
            // come from the strings themselves.
            labelSrvName.Content = SchedulerResource.C_Service
                                + SchedulerResource.C_Name;
            labelDuration.Content = SchedulerResource.C_Duration;
            labelDay.Content = SchedulerResource.C_Days;
            labelHour.Content = SchedulerResource.C_Hours;
            labelMinute.Content = SchedulerResource.C_Mins;
            // The fee caption follows the fee text with the currency symbol in parentheses.
            labelFee.Content = SchedulerResource.C_Fee + "(" + SchedulerResource.C_CurrencySymbol + ")" ;
            labelDesc.Content = SchedulerResource.C_Description;
            labelActive.Content = SchedulerResource.C_Active;
            DoSave.Content = SchedulerResource.C_Save;
            DoCancel.Content = SchedulerResource.C_Cancel;

            labelCatName.Content = SchedulerResource.C_CatName;
            labelTax.Content= SchedulerResource.C_TaxRate;
        }


    }
}
