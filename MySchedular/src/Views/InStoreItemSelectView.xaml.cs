/*
 * Loads the item selection view's XAML and then sets its OK and close captions from
 * SchedulerResource, replacing any text given in markup.
 */
using System.Windows;
using System.Windows.Controls;
using Dto;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for InStoreItemSelectView.xaml
    /// </summary>
    public partial class InStoreItemSelectView
    {
        public InStoreItemSelectView()
        {
            InitializeComponent();
            DoOk.Content = SchedulerResource.C_Ok;
            DoClose.Content = SchedulerResource.C_Close;
        }

    }
}
