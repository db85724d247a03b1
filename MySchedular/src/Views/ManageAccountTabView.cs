using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ManageAccountTabView.xaml
    /// </summary>
    public partial class ManageAccountTabView : UserControl
    {
        public ManageAccountTabView()
        {
            // Builds the XAML tree; Menus and CfgTabModels exist only after this.
            InitializeComponent();     
        }
    }
}
