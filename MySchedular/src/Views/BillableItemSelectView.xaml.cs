using System.Collections.Concurrent;
using System.Windows;

using AppResource;
using Dto;
using LocalService;

namespace MySchedular.Views
{
    /// <summary>
    /// This view is used to select list of items.
    /// </summary>
    public partial class BillableItemSelectView : Window
    {

        /// <summary>
        /// Items allows multiple selection. Enter triggers DoOk and Escape triggers DoClose through
        /// IsDefault and IsCancel.
        /// </summary>
        public BillableItemSelectView()
        {
            InitializeComponent();
            DoOk.Content = SchedulerResource.C_Ok;
            DoClose.Content = SchedulerResource.C_Close  ;
        }
    }
}
