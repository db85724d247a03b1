/*
 * Code-behind for the resource tab. It loads the markup, then sets tooltips on the open, create,
 * refresh and move up/down controls and the text of the display label.
 */
using System.Windows.Controls;

namespace MySchedular.Views
{
	using AppResource;
	using System.Windows;

	public partial class ManageResourceTabView : UserControl
	{
		public ManageResourceTabView()
		{
			InitializeComponent();

			DoOpen.ToolTip = SchedulerResource.C_Open;
			DoCreate.ToolTip = SchedulerResource.C_New;
			DoRefresh.ToolTip = SchedulerResource.C_Refresh;
			MoveUp.ToolTip = SchedulerResource.C_Move_Up;
			MoveDown.ToolTip = SchedulerResource.C_Move_Down;
			labelDisplay.Content = SchedulerResource.C_Display;
		}
    }
}
