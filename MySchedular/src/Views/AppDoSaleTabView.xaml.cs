/*
 * Tab control whose constructor only loads its XAML markup and sets nothing in code.
 */
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// AppDoSaleTabView.xaml 的交互逻辑
    /// </summary>
    public partial class AppDoSaleTabView : UserControl
    {
        public AppDoSaleTabView()
        {
            InitializeComponent();
        }
    }
}
