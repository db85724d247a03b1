/*
 * Captions the tax editor window once the XAML loads: name, tax rate and a percentage label, plus
 * save and cancel buttons, all taken from SchedulerResource.
 */
using System.Windows;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// TaxEditView.xaml 的交互逻辑
    /// </summary>
    public partial class TaxEditView : Window
    {
        public TaxEditView()
        {
            this.InitializeComponent();
            this.labelName.Content = SchedulerResource.C_Name;
            this.labelTaxRate.Content = SchedulerResource.C_TaxRate;
            this.labelPercent.Content = SchedulerResource.C_Percentage;
            this.DoSave.Content = SchedulerResource.C_Save;
            this.DoCancel.Content = SchedulerResource.C_Cancel;
        }
    }
}
