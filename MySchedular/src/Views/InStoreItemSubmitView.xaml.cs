/*
 * Sets up the in-store item submission view by filling button captions, add and remove tooltips,
 * two labels and the InStoreItems and SelectClient tooltips from SchedulerResource.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;
using Dto;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for InStoreItemSubmitView.xaml
    /// </summary>
    public partial class InStoreItemSubmitView
    {
        public InStoreItemSubmitView()
        {
            // Creates the named controls, so every assignment below depends on this call coming
            // first.
            InitializeComponent();
            DoSubmit.Content= SchedulerResource.C_Sumit;
            DoClose.Content = SchedulerResource.C_Close;
            AddToItems.ToolTip = SchedulerResource.C_Add;
            RemoveFromItems.ToolTip = SchedulerResource.C_Remove;
            LoadInvoice.Content = SchedulerResource.C_Load;
            labelAvailService.Content = SchedulerResource.Msg_Avail_Services;
            labelInStoreItem.Content = SchedulerResource.Msg_In_Store_Items;
            InStoreItems.ToolTip = SchedulerResource.Tooltip_In_Store_Items;
            SelectClient.ToolTip = SchedulerResource.ToolTip_Select_Client;
        }
    }
}
