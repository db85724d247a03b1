/*
 * Code-behind for the export options window that fills label and button captions from localized
 * resources once the XAML is loaded.
 */
using System.Windows;

namespace MySchedular.Views
{
	/// <summary>
	/// ExportOptionView.xaml 的互動邏輯
	/// </summary>
    public partial class ExportOptionView : Window
	{
        public ExportOptionView()
		{
            // Must run first because it creates the named controls used below, which are null
            // until then.
            this.InitializeComponent();

            labelStartDate.Content      = AppResource.SchedulerResource.Label_Start_Date + ":";
            labelEndDate.Content        = AppResource.SchedulerResource.Label_End_Date + ":";
            labelSaveFileTo.Content     = AppResource.SchedulerResource.Msg_App_SaveFileTo;
            labelSelectPeriod.Content   = AppResource.SchedulerResource.Msg_Select_Period;
            // These button names match the view model's Browse, DoOk and DoClose methods, which
            // Caliburn.Micro's naming conventions use to bind clicks.
            Browse.Content              = AppResource.SchedulerResource.C_Browse;
            DoOk.Content                = AppResource.SchedulerResource.C_Ok;
            DoClose.Content             = AppResource.SchedulerResource.C_Cancel;
        }
	}
}
