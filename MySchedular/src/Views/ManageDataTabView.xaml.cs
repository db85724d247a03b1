/*
 * Code-behind for several WPF views, each of which only localizes its controls. Every constructor
 * first calls InitializeComponent, then copies strings from SchedulerResource onto named elements:
 * labels and headers get captions, and buttons get tooltips or content. No state is shared between
 * the views, and nothing else runs in these constructors.
 */
using AppResource;
using Dto;
using LocalService;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace MySchedular.Views
{
    public partial class ManageDataTabView : UserControl
    {
        public ManageDataTabView()
        {
            // InitializeComponent loads the XAML and assigns the named elements such as DoRemove,
            // so the assignments below would throw null references if moved above it.
            InitializeComponent();

            DoRemove.ToolTip = SchedulerResource.C_Delete;
            DoRefresh.ToolTip = SchedulerResource.C_Refresh;
            grpMgPayout.Header = SchedulerResource.Msg_Manage_Payout;
        }
    }

    public partial class PayoutEditView : Window
    {
        public PayoutEditView()
        {
            InitializeComponent();
            // Here the resource text becomes the buttons' visible Content, whereas the tab views
            // set it only as a ToolTip.
            DoSave.Content = SchedulerResource.C_Save;
            DoCancel.Content = SchedulerResource.C_Cancel;
            labelAmount.Content = SchedulerResource.C_Amount;
            labelBranch.Content = SchedulerResource.C_Branch;
        }
    }

    public partial class ManagePayoutTabView : UserControl
    {
        public ManagePayoutTabView()
        {
            InitializeComponent();
            DoAdd.ToolTip = SchedulerResource.C_Add;
            DoRemove.ToolTip = SchedulerResource.C_Delete;
            DoEdit.ToolTip = SchedulerResource.C_Edit;
            DoRefresh.ToolTip = SchedulerResource.C_Refresh;
            grpMgPayout.Header = SchedulerResource.Msg_Manage_Payout;
        }
    }

    public partial class MedicalRecordEditView : Window
    {
        public MedicalRecordEditView()
        {
            InitializeComponent();
            DoSave.ToolTip = SchedulerResource.C_Save;
        }
    }

    public partial class ReportOptionView : Window
    {
        public ReportOptionView()
        {
            InitializeComponent();

            labelSaveFileTo.Content = SchedulerResource.Msg_App_SaveFileTo;
            // The colon is added in code, so the label reads as the resource text followed by ":".
            labelStartDate.Content = SchedulerResource.Label_Start_Date + ":";
            labelEndDate.Content = SchedulerResource.Label_End_Date + ":";
            labelResource.Content = SchedulerResource.C_Resource;

            DoPdf.ToolTip = SchedulerResource.C_CreatePdf;
            DoCsv.ToolTip = SchedulerResource.C_CreateCsv;

            labelVenders.Content = SchedulerResource.Msg_Select_Vender;
        }
    }

    public partial class ItemConvertorEditView : Window
    {
        public ItemConvertorEditView()
        {
            InitializeComponent();
            // This tooltip is a fixed literal rather than a SchedulerResource entry, so it does
            // not follow the resource culture.
            MsgTooltip.ToolTip = "销售被转换商品/服务时的显示信息, 如\"促销! 买二送一\"";
        }
    }
}
