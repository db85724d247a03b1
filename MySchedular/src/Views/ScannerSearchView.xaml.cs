namespace MySchedular.Views {
    using System.Windows;
    using System.Windows.Controls;
    using AppResource;

    public partial class ScannerSearchView : Window {

        /// <summary>    
        /// Initializes a new instance of the <see cref="ScannerSearchView"/> class.    
        /// </summary>    
        public ScannerSearchView() {
            // InitializeComponent must run first; the named controls are null until the XAML has
            // loaded.
            InitializeComponent();
            labelAvailableDevice.Content = SchedulerResource.Label_Scanner_ActiveDevice;

        }
    }
}
