/*
 * Loads the multi-select view's XAML and sets the OK and select-all captions from
 * SchedulerResource, and sets no other text in code.
 */
using System.Windows;
using System.Windows.Controls;
using Dto;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ResourceMultiSelectView.xaml
    /// </summary>
    public partial class ResourceMultiSelectView
    {
        public ResourceMultiSelectView()
        {
            InitializeComponent();
            DoOk.Content =SchedulerResource.C_Ok;
            DoSelectAll.Content= SchedulerResource.C_SelectAll;
        }

    }
}
