/*
 * Captions the product editor window's labels and its save and cancel buttons from
 * SchedulerResource after the XAML has loaded.
 */
using System.Windows;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// ProductEditView.xaml 的交互逻辑
    /// </summary>
    public partial class ProductEditView : Window
    {
        public ProductEditView()
        {
            this.InitializeComponent();
            this.labelName.Content = SchedulerResource.C_Name;
            this.labelMeasure.Content = SchedulerResource.C_Measurement;
            this.labelBarcode.Content = SchedulerResource.C_Barcode;
            this.labelCode.Content = SchedulerResource.C_Code;
            // The cost and price labels append the currency symbol in parentheses with no space,
            // so with C_Cost as "Cost" and a symbol of "$" the label reads "Cost($)".
            this.labelCost.Content = SchedulerResource.C_Cost + "(" + SchedulerResource.C_CurrencySymbol + ")";
            this.labelPrice.Content = SchedulerResource.C_Price + "(" + SchedulerResource.C_CurrencySymbol +")";
            
            this.labelDesc.Content = SchedulerResource.C_Description;
            this.labelActive.Content = SchedulerResource.C_Active;
            this.DoSave.Content = SchedulerResource.C_Save;
            this.DoCancel.Content = SchedulerResource.C_Cancel;
            this.labelTax.Content = SchedulerResource.C_TaxRate;
        }
    }
}
