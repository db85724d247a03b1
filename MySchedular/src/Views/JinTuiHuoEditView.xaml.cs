/*
 * WPF window code-behind; its constructor builds the layout declared in XAML.
 */
namespace MySchedular.Views
{
    public partial class JinTuiHuoEditView : System.Windows.Window
    {
        public JinTuiHuoEditView()
        {
            InitializeComponent();
        }
    }
}
