#pragma warning disable 1591

namespace MySchedular.Views
{
    using System.Windows;
    using System.Windows.Controls;

    using AppResource;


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
        }
    }
}
