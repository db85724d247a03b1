/*
 * Code-behind for a user control whose constructor only loads the XAML layout, so all its text
 * comes from the markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ManageShangPinTabView.xaml
    /// </summary>
    public partial class ManageShangPinTabView : UserControl
    {
        public ManageShangPinTabView()
        {
            InitializeComponent();
        }
    }
}
