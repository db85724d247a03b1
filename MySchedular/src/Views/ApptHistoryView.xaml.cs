/*
 * Window for appointment history whose constructor only loads its XAML through
 * InitializeComponent, with no further code-behind logic.
 */
using Caliburn.Micro;
using MySchedular.Com;
using MySchedular.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ApptHistoryView.xaml
    /// </summary>
    public partial class ApptHistoryView : Window
    {
        public ApptHistoryView()
        {
            InitializeComponent();
        }
    }
}
