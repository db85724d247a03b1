/*
 * Code-behind for a user control whose whole layout lives in its XAML markup, which the
 * constructor loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Other
{
    /// <summary>
    /// Interaction logic for CloseableHeader.xaml
    /// </summary>
    public partial class CloseableHeader : UserControl
    {
        public CloseableHeader()
        {
            InitializeComponent();
        }



    }


}
