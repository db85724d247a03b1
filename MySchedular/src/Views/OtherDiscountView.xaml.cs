/*
 * Loads the discount view's XAML and fills its discount, percentage, amount and currency labels,
 * two help texts and the save caption from SchedulerResource strings.
 */
using System.Windows;
using AppResource;

namespace MySchedular.Views
{
    public partial class OtherDiscountView
    {
        public OtherDiscountView()
        {
            InitializeComponent();
            labelDis.Content= SchedulerResource.C_Discount;
            labelPercent.Content = SchedulerResource.C_Percentage;
            labelAmount.Content = SchedulerResource.C_DisAmount;
            DisPerHelp.Content = SchedulerResource.Tip_Dis_Per;
            DisAmountHelp.Content = SchedulerResource.Tip_Dis_Amount;
            labelCurrency.Content = SchedulerResource.C_CurrencySymbol;
            DoSave.Content = SchedulerResource.C_Save;
        }
    }
}
