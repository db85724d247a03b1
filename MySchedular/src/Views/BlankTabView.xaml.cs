/*
 * Tab control whose constructor only loads its XAML markup and sets nothing in code.
 */
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// BlankTabView.xaml 的交互逻辑
    /// </summary>
    public partial class BlankTabView : UserControl
    {
        public BlankTabView()
        {
            InitializeComponent();
        }
    }
}
