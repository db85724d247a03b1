/*
 * Window whose constructor only loads its XAML markup and sets nothing in code.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// AppLogView.xaml 的交互逻辑
    /// </summary>
    public partial class AppLogView : Window
    {
        public AppLogView()
        {
            InitializeComponent();
        }
    }
}
