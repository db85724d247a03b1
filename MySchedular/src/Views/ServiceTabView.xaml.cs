#pragma warning disable 1591

namespace MySchedular.Views
{
    using System.Windows;
    using System.Windows.Controls;

    using AppResource;
    using Dto;
    using MySchedular.ViewModels;
    using global::Other;


    public partial class ServiceTabView : UserControl
    {
        public ServiceTabView()
        {
            this.InitializeComponent();

            this.labelDetail.Content = SchedulerResource.C_Detail;
            // These buttons keep their symbol Content from XAML. Only the tooltip carries
            // localized text.
            this.DoCreateService.ToolTip = SchedulerResource.ToolTip_New_Service;
            this.DoEditService.ToolTip = SchedulerResource.ToolTip_Edit_Service;
            this.DoCreateCat.ToolTip = SchedulerResource.DisplayName_Create_Edit_Category;
            this.DoEditCat.ToolTip = SchedulerResource.DisplayName_Create_Edit_Category;
        }

        /// <summary>
        /// A tree is no Selector, so the category node picked in it is handed to the model here;
        /// a node removed from the tree leaves no selection and nothing is handed on.
        /// </summary>
        private void ServiceCats_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeItem<CatItemDto> item = e.NewValue as TreeItem<CatItemDto>;
            if (item != null)
                ((ServiceTabViewModel)this.DataContext).SetSelectedItem(item);
        }
    }
}
