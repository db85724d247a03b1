/*
 * WPF user control code-behind; its constructor builds the layout declared in XAML.
 */
namespace MySchedular.Views
{
    public partial class JinTuiHuoTabView : System.Windows.Controls.UserControl
    {
        public JinTuiHuoTabView()
        {
            InitializeComponent();
        }
    }
}
