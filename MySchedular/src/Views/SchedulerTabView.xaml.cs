/*
 * Code-behind for the scheduler tab. The constructor fills captions, watermarks and tooltips from
 * SchedulerResource, with a few literal Chinese strings. The click handlers read the
 * PlacementTarget of m2, or of m3 for events, and act only when it is a CalendarAppointmentItem.
 * They then pass the Appointment to Model, store a cut or copy id on the shared AppContext
 * singleton, or open a server page whose URL is built from AppContext's connection proxy. Model
 * must be assigned before any handler runs, since every Model call goes through it unchecked.
 */
using Quavovik.Controls;
using Quavovik.MyCalendar.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MySchedular.ViewModels;
using Dto;
using AppResource;
using System.Dynamic;
using MySchedular.Util;
using Common.Util;
using LocalService;
using MySchedular.Com;

namespace MySchedular.Views
{
    /// <summary>
    /// SchedulerTabView.xaml 的互動邏輯
    /// </summary>
    public partial class SchedulerTabView : UserControl
    {
        /// <summary>
        /// Assigned from outside the view; the constructor never sets it, so it is null until the
        /// owner sets it.
        /// </summary>
        public SchedulerTabViewModel Model { get; set; }
        public SchedulerTabView()
        {
            InitializeComponent();
            // Captions are set in code from SchedulerResource rather than in XAML, so the text
            // follows whatever resource set is loaded at construction time.
            SchedulerTab.Header = SchedulerResource.C_Scheduler;
            todayBtn.Content = SchedulerResource.C_Today;
            refreshBtn.Content = SchedulerResource.C_Refresh;

            // A colon is appended in code, so the resource strings hold only the bare words.
            labelDateFrom.Content = SchedulerResource.C_DateFrom + ":";
            labelDateTo.Content = SchedulerResource.C_DateTo + ":";
            labelCalendar.Content = SchedulerResource.C_Calendar;

            CustName.Watermark = SchedulerResource.C_CustomerName;
            // One watermark covers two kinds of input: the phone and email captions joined with
            // "/", so a single box takes either value.
            CustTelEmail.Watermark = SchedulerResource.C_Phone + "/" + SchedulerResource.C_Email;
            doSearchAppt.Content = SchedulerResource.C_Search;
            clearSearchAppt.Content = SchedulerResource.C_Reset;
            labelSearchAppt.Content = SchedulerResource.Msg_Search_Appt;

            labelApptCheckedin.Text = SchedulerResource.Label_App_CheckedIn;
            labelApptBilled.Text = SchedulerResource.C_Billed;
            labelApptCancelled.Text = SchedulerResource.C_Cancelled;
            labelApptClosed.Text = SchedulerResource.C_Closed;
            labelApptPaid.Text = SchedulerResource.C_Paid;
            labelApptHasBalance.Text = SchedulerResource.Label_Cfg_HasBalance;

            c.Header = SchedulerResource.C_New;
            c.ToolTip = SchedulerResource.Tip_AppView_New;

            d.Header = SchedulerResource.C_New_Event;
            d.ToolTip = SchedulerResource.C_New_Event;

            p.Header = SchedulerResource.C_Paste;


            OpenAppt.Header = SchedulerResource.C_Open;
            CutAppt.Header = SchedulerResource.C_Cut;
            CutAppt.ToolTip = SchedulerResource.ToolTip_CutAppt;
            CopyAppt.Header = SchedulerResource.C_Copy;
            CopyAppt.ToolTip = SchedulerResource.ToolTip_CopyAppt;
            OpenAppt.ToolTip = SchedulerResource.Tip_AppView_Open;

            OpenEvent.Header = SchedulerResource.C_Open;
            OpenEvent.ToolTip = SchedulerResource.Tip_Open_Event;

            OpenInvoice.Header = SchedulerResource.C_Invoice;
            OpenInvoice.ToolTip = SchedulerResource.Tip_Invoice_Open;

            // open customer menu item init 
            menuItemCustomer.Header = SchedulerResource.C_Customer;
            // These three headers are fixed literals, unlike their neighbours, so they stay the
            // same whatever resource set is loaded.
            ShowTreatPrescInfo.Header = "查看疗程或处方";
            ShowCustCase.Header = "档案信息";
            ShowCustConsume.Header = "消费列表";
            ShowHistory.Header = SchedulerResource.C_Service_History;
            ShowAllAppts.Header = SchedulerResource.Header_AppView_ShowAppt;
            ShowBasicInfo.Header = SchedulerResource.C_BasicInfo; 
            ShowAllInStoreItems.Header = SchedulerResource.C_InStoreItem_Credit;
            ShowEDoc.Header = SchedulerResource.C_EDoc;
            // print related menu item init
            menuItemPrintPdf.Header = SchedulerResource.Label_PrintToPdf; 
            PrintAppt.Header = SchedulerResource.C_Appointment;
            PrintPdfInvoice.Header = SchedulerResource.C_Invoice;

            ApptsTab.Header = SchedulerResource.C_List;

            labelFilterByTitle.Content = SchedulerResource.Msg_FilterByTitle; // 按标题筛选

            // Literal tooltip, not taken from SchedulerResource.
            labelAllColumns.ToolTip = "显示包含不当班雇员/资源";
        }

        private void NewAppt_Click(object sender, RoutedEventArgs e)
        {
            // Passes the routed event args unchanged to the view model, which decides where the
            // new appointment goes.
            Model.OnNewAppt(e);
        }

        private void NewEvent_Click(object sender, RoutedEventArgs e)
        {
            // Same forwarding as NewAppt_Click, for events.
            Model.OnNewEvent(e);
        }

        private void PasteAppt_Click(object sender, RoutedEventArgs e)
        {
            // Paste is done by the view model; the cut or copy id it may use is set by
            // CutAppt_Click or CopyAppt_Click below.
            Model.OnPasteAppt(e);
        }

        private void OpenAppt_Click(object sender, RoutedEventArgs e)
        {
            // The clicked appointment is not taken from sender; it is the PlacementTarget of m2,
            // which is the element the menu was opened on.
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                // Any other target, or none, makes the click do nothing, with no message.
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    // The appointment is the item's Content, cast with as, so a non-Appointment
                    // Content reaches OpenAppt as null.
                    Model.OpenAppt(item.Content as Quavovik.MyCalendar.Common.Appointment);
                }
            }
        }

        private void CutAppt_Click(object sender, RoutedEventArgs e)
        {
            // Uses the same m2 target lookup as OpenAppt_Click.
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    // 设置被剪切的预约
                    MySchedular.Com.AppContext.Instance.CutApptId = item.Item.Id;
                    // Clearing the copy id keeps the two ids exclusive, so after a cut at most one
                    // of CutApptId and CopyApptId is set. This handler reads the id from
                    // item.Item, not from Content.
                    MySchedular.Com.AppContext.Instance.CopyApptId = null;
                }
            }
        }

        private void CopyAppt_Click(object sender, RoutedEventArgs e)
        {
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    // 设置被复制的预约
                    MySchedular.Com.AppContext.Instance.CopyApptId = item.Item.Id;
                    // Mirror of CutAppt_Click: a copy clears any pending cut, so the most recent
                    // of the two actions wins.
                    MySchedular.Com.AppContext.Instance.CutApptId = null;
                }
            }
        }

        private void OpenEvent_Click(object sender, RoutedEventArgs e)
        {
            // Events use m3's PlacementTarget instead of m2's; the rest of the lookup is the same
            // as OpenAppt_Click.
            var menu = this.m3;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    Model.OpenEvent(item.Content as Quavovik.MyCalendar.Common.Appointment);
                }
            }
        }

        private void OpenInvoice_Click(object sender, RoutedEventArgs e)
        {
            // Gets the Appointment the same way as OpenAppt_Click and hands it to the view model
            // to open its invoice.
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    Model.OpenInvoice(item.Content as Quavovik.MyCalendar.Common.Appointment);
                }
            }
        }

        private void PrintPdfInvoice_Click(object sender, RoutedEventArgs e)
        {
            // Same m2 lookup; PDF output of the invoice is left to Model.PrintPdfInvoice.
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    Model.PrintPdfInvoice(item.Content as Quavovik.MyCalendar.Common.Appointment);
                }
            }
        }

        private void PrintPdfAppt_Click(object sender, RoutedEventArgs e)
        {
            // Same m2 lookup; PDF output of the appointment is left to Model.PrintPdfAppt.
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    Model.PrintPdfAppt(item.Content as Quavovik.MyCalendar.Common.Appointment);
                }
            }
        }

        /// <summary>
        /// Opens the customer's file page. The appointment item does not carry the client id used
        /// here, so the full appointment is first loaded through the dispatcher, and its ClientId
        /// goes into the URL.
        /// </summary>
        private void ShowCustCase_Click(object sender, RoutedEventArgs e)
        {
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    Quavovik.MyCalendar.Common.Appointment appt = item.Content as Quavovik.MyCalendar.Common.Appointment;

                    MySchedular.Util.EventDispatcher dispatcher = new MySchedular.Util.EventDispatcher();
                    // A ReaderEvent of type GetApptComplex with the appointment Id is dispatched,
                    // and the result is cast to ReaderEventResult.
                    AppEvent.Result.ReaderEventResult result = 
                        dispatcher.Dispatch(
                            new AppEvent.Event.ReaderEvent(AppEvent.Event.ReaderEvent.GetApptComplex)
                            {
                                Id = appt.Id,
                            }) as
                            AppEvent.Result.ReaderEventResult;

                    // A failed read shows the result's own message and stops before any URL is
                    // built.
                    if (!result.Success)
                    {
                        PopUpUtil.Error(result.Msg);
                        return;
                    }

                    // A successful read can still have no ApptComplexItem; that case gets its own
                    // error and also stops.
                    if (result.ApptComplexItem == null)
                    {
                        PopUpUtil.Error("找不到预约信息");
                        return;
                    }
                    // The URL is ServerUrl + "/cust/view?token=" + Token + "&id=" + ClientId; for
                    // example, with token T and client id 42 the query part is
                    // "/cust/view?token=T&id=42".
                    string resultUrl = AppUtil.OpenUrl(
                        AppContext.Instance.connProxy.ServerUrl + "/cust/view?" + "token=" + AppContext.Instance.connProxy.Token + "&id=" + result.ApptComplexItem.Appt.ClientId
                    );
                    // A non-null string from AppUtil.OpenUrl is shown in an info popup; null shows
                    // nothing.
                    if (resultUrl != null)
                    {
                        PopUpUtil.Info(resultUrl);
                    }
                }
            }
        }

        /// <summary>
        /// Same two-step flow as ShowCustCase_Click, loading the appointment and then opening a
        /// page by ClientId. Only the path differs: "/cust/consumes".
        /// </summary>
        private void ShowCustConsume_Click(object sender, RoutedEventArgs e)
        {
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    Quavovik.MyCalendar.Common.Appointment appt = item.Content as Quavovik.MyCalendar.Common.Appointment;

                    MySchedular.Util.EventDispatcher dispatcher = new MySchedular.Util.EventDispatcher();
                    AppEvent.Result.ReaderEventResult result =
                        dispatcher.Dispatch(
                            new AppEvent.Event.ReaderEvent(AppEvent.Event.ReaderEvent.GetApptComplex)
                            {
                                Id = appt.Id,
                            }) as
                            AppEvent.Result.ReaderEventResult;

                    if (!result.Success)
                    {
                        PopUpUtil.Error(result.Msg);
                        return;
                    }

                    if (result.ApptComplexItem == null)
                    {
                        PopUpUtil.Error("找不到预约信息");
                        return;
                    }
                    string resultUrl = AppUtil.OpenUrl(
                        AppContext.Instance.connProxy.ServerUrl + "/cust/consumes?" + "token=" + AppContext.Instance.connProxy.Token + "&id=" + result.ApptComplexItem.Appt.ClientId
                    );
                    if (resultUrl != null)
                    {
                        PopUpUtil.Info(resultUrl);
                    }
                }
            }

        }


        /// <summary>
        /// Unlike the customer pages, this needs no server read first: the URL takes the
        /// appointment's own Id as the "apptid" parameter, giving
        /// "/treatpresc/viewbyappt?token=T&amp;apptid=7" for token T and appointment 7.
        /// </summary>
        private void ShowTreatPrescInfo_Click(object sender, RoutedEventArgs e)
        {
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    Quavovik.MyCalendar.Common.Appointment appt = item.Content as Quavovik.MyCalendar.Common.Appointment;

                    // 打开处方
                    string resultUrl = AppUtil.OpenUrl(
                        AppContext.Instance.connProxy.ServerUrl + "/treatpresc/viewbyappt?" + "token=" + AppContext.Instance.connProxy.Token + "&apptid=" + appt.Id
                    );
                    // OpenUrl's return value is handled as in ShowCustCase_Click.
                    if (resultUrl != null)
                    {
                        PopUpUtil.Info(resultUrl);
                    }
                }
            }
        }

        /// <summary>
        /// Same m2 lookup; opening the basic info is left to Model.OpenPatientBasicInfo, with no
        /// server read in this view.
        /// </summary>
        private void ShowBasicInfo_Click(object sender, RoutedEventArgs e)
        {
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    Quavovik.MyCalendar.Common.Appointment appt = item.Content as Quavovik.MyCalendar.Common.Appointment;

                    Model.OpenPatientBasicInfo(appt);
                }
            }
        }

        /// <summary>
        /// Same m2 lookup; the service history is opened by Model.OpenPatientHistory.
        /// </summary>
        private void ShowHistory_Click(object sender, RoutedEventArgs e)
        {
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    Quavovik.MyCalendar.Common.Appointment appt = item.Content as Quavovik.MyCalendar.Common.Appointment;

                    Model.OpenPatientHistory(appt);
                }
            }
        }


        /// <summary>
        /// Same m2 lookup; listing the customer's appointments is left to Model.OpenPatientAppts.
        /// </summary>
        private void ShowAllAppts_Click(object sender, RoutedEventArgs e)
        {
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    Quavovik.MyCalendar.Common.Appointment appt = item.Content as Quavovik.MyCalendar.Common.Appointment;

                    Model.OpenPatientAppts(appt);
                }
            }
        }

        /// <summary>
        /// Same m2 lookup; the in-store items and credit view is opened by
        /// Model.OpenPatientInStoreItems.
        /// </summary>
        private void ShowInStoreItems_Click(object sender, RoutedEventArgs e)
        {
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    Quavovik.MyCalendar.Common.Appointment appt = item.Content as Quavovik.MyCalendar.Common.Appointment;

                    Model.OpenPatientInStoreItems(appt);
                }
            }
        }

        /// <summary>
        /// Same m2 lookup; the electronic documents are opened by Model.OpenPatientEDoc.
        /// </summary>
        private void ShowEDoc_Click(object sender, RoutedEventArgs e)
        {
            var menu = this.m2;
            if (menu.PlacementTarget != null)
            {
                if (menu.PlacementTarget is CalendarAppointmentItem)
                {
                    var item = menu.PlacementTarget as CalendarAppointmentItem;
                    Quavovik.MyCalendar.Common.Appointment appt = item.Content as Quavovik.MyCalendar.Common.Appointment;

                    Model.OpenPatientEDoc(appt);
                }
            }
        }

        /// <summary>
        /// Runs once content has rendered. It shows the wait cursor first, then may open the tips
        /// dialog.
        /// </summary>
        private void mainWindow_ContentRendered(object sender, EventArgs e)
        {
            // 进入loading状态
            WaitCursor.Show();
            // The tips open only when the locally stored hide-tips-at-startup flag is false.
            if (!new LocalAppMainService().getHideTipsAtStartup())
            {
                ShowTipsView();
            }
        }

        /// <summary>
        /// Public, so the tips dialog can also be opened outside the startup path.
        /// </summary>
        public void ShowTipsView()
        {
            // An ExpandoObject serves as a loose property bag of window settings. Only
            // WindowStartupLocation is set, so the dialog is centred on its owner.
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            TipsWindowViewModel tipsModel = new TipsWindowViewModel();
            // LoadData runs before ShowDialog, so the tips are filled before the window manager
            // shows the dialog; no view is passed, only the model and the settings.
            tipsModel.LoadData();
            AppContext.Instance.windowManager.ShowDialog(tipsModel, null, settings);
        }

        private void MainCalendar_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            
        }


    }
}
