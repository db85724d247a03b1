/*
 * Main window code-behind. The constructor fills menu headers and button tooltips from the
 * SchedulerResource string table. A preview mouse-up handler releases mouse capture held by a
 * calendar. After the content first renders, a wait cursor is shown and a tips dialog opens unless
 * a locally stored setting says to hide tips at startup. ShowTipsView is public, so other code can
 * open the same dialog.
 */
using Caliburn.Micro;
using MySchedular.Com;
using MySchedular.Util;
using MySchedular.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MySchedular.Views
{
    public partial class AppView : Window
    {
        public AppView()
        {
            // This must run first: the named elements assigned below are created when the XAML
            // loads, and are null before that.
            InitializeComponent();
            this.OpenScheduler.ToolTip = AppResource.SchedulerResource.C_Scheduler;
            this.StartSale.ToolTip = AppResource.SchedulerResource.ToolTip_Start_Sale;
            this.DoSetting.ToolTip = AppResource.SchedulerResource.C_Setting;

            this.miTools.ToolTip = AppResource.SchedulerResource.ToolTip_Tools;
            this.DoWindow.ToolTip = AppResource.SchedulerResource.Label_Manage_Window;

            this.miData.Header = AppResource.SchedulerResource.C_Data;
            this.miCustomer.Header = AppResource.SchedulerResource.C_Customer;
            (this.GetCusCsv.Header) = AppResource.SchedulerResource.Header_App_CSVTemplate;
            (this.ImportCustomer.Header) = AppResource.SchedulerResource.C_Import;
            (this.ExportCustomer.Header) = AppResource.SchedulerResource.C_Export;
            (this.miSaleRecord.Header) = AppResource.SchedulerResource.C_Sale + AppResource.SchedulerResource.C_Record;
            (this.ExportSaleRecord.Header) = AppResource.SchedulerResource.C_Export;
            (this.ShowHelp.Header) = AppResource.SchedulerResource.Msg_HelpDoc;
            (this.ShowSupport.Header) = AppResource.SchedulerResource.C_Support;
            (this.OpenWeb.Header) = AppResource.SchedulerResource.Header_App_OfficialWebsite;
            (this.ShowAbout.Header) = AppResource.SchedulerResource.Header_App_AboutQUAVOVIK;

            DoSetting.ToolTip = AppResource.SchedulerResource.C_Setting;
            miData.ToolTip = AppResource.SchedulerResource.Tip_App_MI_Data;
            GetCusCsv.ToolTip = AppResource.SchedulerResource.Tip_App_MI_GetCSVTemplate;
            ImportCustomer.ToolTip = AppResource.SchedulerResource.Tip_App_MI_ImportCustomer;
            ExportCustomer.ToolTip = AppResource.SchedulerResource.Tip_App_MI_ExportCustomer;
            ExportSaleRecord.ToolTip = AppResource.SchedulerResource.Tip_App_MI_ExportRecord;
            this.OpenWebReport.ToolTip = AppResource.SchedulerResource.C_Reports;
            this.miHelp.ToolTip = AppResource.SchedulerResource.C_Help;

            // The same resource text serves as both the header and the tooltip of this item.
            this.SubmitInStoreItem.Header = AppResource.SchedulerResource.C_PrePaidItem_Submit;
            this.SubmitInStoreItem.ToolTip = AppResource.SchedulerResource.C_PrePaidItem_Submit;

            this.ShowTips.Header = AppResource.SchedulerResource.C_Tips;

            DoManageResource.Header = AppResource.SchedulerResource.Msg_Manage_Resource;
            DoManageShangPin.Header = AppResource.SchedulerResource.Msg_Manage_ShangPin;
            DoScheduler.Header = AppResource.SchedulerResource.Msg_Manage_Appt;
            DoManageCustomer.Header = AppResource.SchedulerResource.Msg_Manage_Cust;
            DoManageBillAndInvoice.Header = AppResource.SchedulerResource.Msg_ManageBillAndInvoice;
            DoManageAccount.Header = AppResource.SchedulerResource.Msg_Manage_Account;
            DoManageEvent.Header = AppResource.SchedulerResource.C_Company_Event;
            DoManageLogs.Header = AppResource.SchedulerResource.Msg_App_Log;
            DoManagePayout.Header = AppResource.SchedulerResource.Msg_Manage_Payout;
            DoManageRef.Header = AppResource.SchedulerResource.Label_ReferredBy;
            AddPayout.Header = AppResource.SchedulerResource.Msg_Add_Payout;

            // DoChargeCredit gets a header, while DoChargeCreditDir gets only a tooltip with the
            // same text, so they appear to be a menu item and a direct button for one action.
            DoChargeCredit.Header = AppResource.SchedulerResource.C_ChargeCredit;
            DoChargeCreditDir.ToolTip = AppResource.SchedulerResource.C_ChargeCredit;
            DoRefundCredit.Header = AppResource.SchedulerResource.C_RefundCredit;
            DoRefundInvoice.ToolTip = AppResource.SchedulerResource.C_RefundInvoice;

            DoLogOut.ToolTip = AppResource.SchedulerResource.Tip_App_Logout;
            this.OpenMsgCenter.ToolTip = AppResource.SchedulerResource.Msg_MsgCenter;
        }
        private void MainCalendar_PreviewMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Passes the event on to the window's base OnPreviewMouseUp before capture is checked.
            base.OnPreviewMouseUp(e);

            // A WPF Calendar keeps the mouse captured after a date click, so the next click
            // elsewhere goes to the calendar first. Releasing capture held by a Calendar or
            // CalendarItem lets other controls respond on the first click.
            if (Mouse.Captured is Calendar || Mouse.Captured is System.Windows.Controls.Primitives.CalendarItem)
            {
                Mouse.Capture(null);
            }
        }
        private void mainWindow_ContentRendered(object sender, EventArgs e)
        {
            WaitCursor.Show();
            LocalService.LocalAppMainService service = new LocalService.LocalAppMainService();
            // A new LocalAppMainService reads the hide-tips preference. The dialog opens only when
            // that call returns false.
            if (!service.getHideTipsAtStartup())
            {
                ShowTipsView();
            }
        }
        /// <summary>
        /// Opens the tips window as a modal dialog through the shared Caliburn.Micro window
        /// manager, so the call returns only after the dialog closes.
        /// </summary>
        public void ShowTipsView()
        {
            dynamic setting = new System.Dynamic.ExpandoObject();
            // The window manager applies the ExpandoObject's members as properties of the created
            // window. Here that centers the dialog over its owner.
            setting.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            TipsWindowViewModel model = new TipsWindowViewModel();
            // Data loads before ShowDialog, so it is present when the view binds to the model.
            model.LoadData();
            AppContext.Instance.windowManager.ShowDialog(model, null, setting);
        }
    }
}
