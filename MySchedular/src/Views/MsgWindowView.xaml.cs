/*
 * Shows the message window; clicking a delete button sends that button's Tag, as text, to
 * DeleteMsg on the application-wide message view model, and does nothing when no such model is
 * set.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// MsgWindowView.xaml 的交互逻辑
    /// </summary>
    public partial class MsgWindowView : Window
    {
        public MsgWindowView()
        {
            this.InitializeComponent();
        }

        private void DeleteMsg_Click(object sender, RoutedEventArgs e)
        {
            var msg = ((Button)sender).Tag;
            var mgvm = MySchedular.Com.AppContext.Instance.msgViewModel;
            if (mgvm != null)
            {
                mgvm.DeleteMsg(msg.ToString());
            }

        }
    }
}
