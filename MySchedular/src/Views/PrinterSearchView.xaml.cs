/*
 * Window whose constructor loads its XAML layout, then replaces the device label's caption in
 * code.
 */
using System.Net.Sockets;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Caliburn.Micro;

namespace MySchedular.Views
{
    /// <summary>
    /// PrinterSearchView.xaml 的交互逻辑
    /// </summary>
    public partial class PrinterSearchView : Window
    {
        public PrinterSearchView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which assigns this label field from the XAML.
            labelAvailableDevice.Content = "选择打印机";
        }
    }
}
