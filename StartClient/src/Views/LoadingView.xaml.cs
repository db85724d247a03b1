using System.Windows;

namespace StartClient.Views
{
    /// <summary>
    /// Interaction logic for LoadingView.xaml: the product, its version and the step being
    /// loaded (server, update check).
    /// </summary>
    public partial class LoadingView : Window
    {
        public LoadingView()
        {
            InitializeComponent();
        }
    }
}
