/*
 * Loads strings from SchedulerResource into a report window's date and resource labels and into
 * the tooltips of its PDF and CSV buttons.
 */
using System.Windows;

using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for ApptListDetailReportView.xaml
    /// </summary>
    public partial class ApptListDetailReportView : Window
    {
         
        public ApptListDetailReportView()
        {
            InitializeComponent();
            // The two date labels get a trailing colon, but the resource label does not.
            labelStartDate.Content = SchedulerResource.Label_Start_Date + ":";
            labelEndDate.Content = SchedulerResource.Label_End_Date + ":";
            labelResource.Content = SchedulerResource.C_Resource;
            DoPdf.ToolTip = SchedulerResource.C_CreatePdf;
            DoCsv.ToolTip = SchedulerResource.C_CreateCsv;
        }
    }
}
