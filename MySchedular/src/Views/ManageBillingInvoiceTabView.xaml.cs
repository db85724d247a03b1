using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ManageBillingInvoiceTabView.xaml
    /// </summary>
    public partial class ManageBillingInvoiceTabView : UserControl
    {
        public ManageBillingInvoiceTabView()
        {
            // Only InitializeComponent; the menu entries carry their own captions.
            InitializeComponent();
        }
    }
}
