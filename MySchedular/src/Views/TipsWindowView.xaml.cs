using System.Windows;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for TipsWindowView.xaml
    /// </summary>
    public partial class TipsWindowView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TipsWindowView"/> class.
        /// </summary>
        public TipsWindowView()
        {
            this.InitializeComponent();
            // The ShowAtStartup checkbox has no content of its own, so this label beside it
            // carries its text.
            this.DisplayOnStart.Content = AppResource.SchedulerResource.Msg_TipsOnStart;
        }
    }
}
