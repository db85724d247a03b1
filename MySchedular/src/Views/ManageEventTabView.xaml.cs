/*
 * Loads the event management tab and labels its buttons and two group headers from
 * SchedulerResource.
 */
using System.Windows;
using System.Windows.Controls;
using AppResource;
using Dto;

namespace MySchedular.Views
{
    public partial class ManageEventTabView
    {
        public ManageEventTabView()
        {
            InitializeComponent();
            SaveData.Content = SchedulerResource.C_Save;
            // The add buttons share C_Add and the remove buttons share C_Delete, so only the two
            // group headers tell the event-definition area from the event area.
            DoAddDef.ToolTip = SchedulerResource.C_Add;
            DoRemoveDef.ToolTip = SchedulerResource.C_Delete;
            DoAdd.ToolTip = SchedulerResource.C_Add;
            DoRemove.ToolTip = SchedulerResource.C_Delete;
            DoEdit.ToolTip = SchedulerResource.C_Edit;
            DoRefresh.ToolTip = SchedulerResource.C_Refresh;
            grpMgEventDef.Header = SchedulerResource.Msg_Manage_Event_Type;
            grpMgEvent.Header = SchedulerResource.Msg_Manage_Event;
        }
    }
}
