/*
 * Quantity-entry window whose constructor fills its label and button captions from localized
 * resources.
 */
using System.Windows;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for SelectQtyView.xaml
    /// </summary>
    public partial class SelectQtyView : Window
    {
        public SelectQtyView()
        {
            InitializeComponent();
            // The colon is appended here, not kept in the resource.
            this.labelQty.Content = SchedulerResource.C_QTY + ":";
            this.DoOk.Content = SchedulerResource.C_Ok;
            this.DoCancel.Content = SchedulerResource.C_Cancel;
        }
    }
}
