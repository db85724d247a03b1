/*
 * Loads the product selection view's XAML and then sets its OK and close captions from
 * SchedulerResource, replacing any markup text.
 */
using System.Windows;
using System.Windows.Controls;
using Dto;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ProductSelectView.xaml
    /// </summary>
    public partial class ProductSelectView
    {
        public ProductSelectView()
        {
            InitializeComponent();
            DoOk.Content = SchedulerResource.C_Ok;
            DoClose.Content= SchedulerResource.C_Close;
        }
    }
}
