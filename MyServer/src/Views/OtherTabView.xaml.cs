/*
 * Code-behind for the tab holding the license and backup settings. After InitializeComponent
 * builds the XAML, it fills the buttons, labels and group headers, plus the hour and minute
 * pickers' tooltips, with strings from SchedulerResource.
 */
using System.Windows;
using System.Windows.Controls;

namespace MyServer.Views
{
    /// <summary>
    /// OtherTabView.xaml 的交互逻辑
    /// </summary>
    public partial class OtherTabView : UserControl
    {
        public OtherTabView()
        {
            InitializeComponent();

            // Pads the header with a space on each side and joins the two resource strings with an
            // ampersand, giving the form " product & license ".
            grpBoxProductLicense.Header = " "+AppResource.SchedulerResource.C_Product + " & "+AppResource.SchedulerResource.C_License+" ";

            ChangeLicense.Content = AppResource.SchedulerResource.C_Change;
            labelBackupPath.Content = AppResource.SchedulerResource.Label_Cfg_DefaultBackupPath;
            SelectBkPath.Content = AppResource.SchedulerResource.C_Browse;
           
            labelBKInteval.Content = AppResource.SchedulerResource.Msg_Backup_Interval;
            grpBoxBackUp.Header = AppResource.SchedulerResource.Msg_App_DataBacup;
            labelBKTime.Content = AppResource.SchedulerResource.Msg_BkByTime;
            this.HourOptions.ToolTip = AppResource.SchedulerResource.C_Hour;
            this.MinOptions.ToolTip = AppResource.SchedulerResource.C_Minute;
            DoSave.Content = AppResource.SchedulerResource.C_Save;
        }
    }
}
