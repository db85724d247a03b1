/*
 * Code-behind that fills in localized texts for the save button, the add and remove tooltips, and
 * the group header.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for CompanyEventCfgTabView.xaml
    /// </summary>
    public partial class CompanyEventCfgTabView : UserControl
    {
        public CompanyEventCfgTabView()
        {
            InitializeComponent();

            // These element names match the view model's methods, which Caliburn.Micro uses to
            // bind the buttons to those actions.
            SaveData.Content = AppResource.SchedulerResource.C_Save;
            DoAdd.ToolTip = AppResource.SchedulerResource.C_Add;
            DoRemove.ToolTip = AppResource.SchedulerResource.C_Delete;
            grpMgEventName.Header = AppResource.SchedulerResource.Msg_Manage_Event_Type;
        
        }
    }
}
