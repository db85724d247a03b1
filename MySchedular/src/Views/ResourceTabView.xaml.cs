/*
 * Builds the resource tab and gives its working-hour group box and its edit, refresh and new
 * buttons localized captions after the XAML controls are created.
 */
#pragma warning disable 1591

namespace MySchedular.Views
{
    using System.Windows;
    using System.Windows.Controls;

    using AppResource;


    public partial class ResourceTabView : UserControl
    {
        public ResourceTabView()
        {
            this.InitializeComponent();
            // This header pads the text with a leading space only.
            this.grpBoxWorkingHour.Header = " " + SchedulerResource.C_WorkingHour;
            this.DoEdit.Content = SchedulerResource.C_Edit;
            RefreshData.Content = SchedulerResource.C_Refresh;
            DoCreate.Content = SchedulerResource.C_New;
        }
    }
}
