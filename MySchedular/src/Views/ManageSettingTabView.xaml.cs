/*
 * Code-behind for a settings tab that fills its XAML-defined controls with text from the shared
 * resource class, so the wording comes from the resources rather than the markup. The constructor
 * first builds the controls. It then sets tooltips on the refresh, save and invoice-sample
 * buttons. Last, it sets captions for the color layout, scheduler display, business, logo,
 * watermark, invoice and working-hour sections. The view keeps no state beyond its controls.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using AppResource;

namespace MySchedular.Views
{
    /// <summary>
    /// ManageSettingTabView.xaml 的交互逻辑
    /// </summary>
    public partial class ManageSettingTabView : UserControl
    {
        public ManageSettingTabView()
        {
            // This must run first, because the named controls used below are null until the XAML
            // is loaded.
            InitializeComponent();
            this.DoRefresh.ToolTip = SchedulerResource.C_Refresh;
            this.DoSave.ToolTip = SchedulerResource.C_Save;
            this.ViewInvoiceSample.ToolTip = SchedulerResource.Msg_View_Sample_Invoice;


            // Group boxes and labels get plain strings as Content, which replaces any text set in
            // the markup.
            this.grpBoxColorLayout.Content = SchedulerResource.Header_Cfg_ColorLayout;
            this.grpBoxScheduler.Content = SchedulerResource.C_Scheduler_Display;
            this.labelSchedulerDisplayRange.Content = SchedulerResource.Label_SchedulerDisplayRange;
            this.labelNewAppt.Content = SchedulerResource.Label_Cfg_New;
            this.labelCheckIn.Content = SchedulerResource.C_CustomerCheckIn;
            this.labelClosed.Content = SchedulerResource.C_Finished;
            this.labelBilled.Content = SchedulerResource.C_Billed;
            this.labelPaid.Content = SchedulerResource.C_Paid;
            this.labelCancelled.Content = SchedulerResource.C_Cancelled;
            this.labelHasBalance.Content = SchedulerResource.Label_Cfg_HasBalance;
            this.labelSchColWidth.Content = SchedulerResource.Label_Cfg_ColWidth;
            this.labelSchHeaderHeight.Content = SchedulerResource.Label_Cfg_HeaderHeight;
            this.labelSchRowHeight.Content = SchedulerResource.Label_Cfg_RowHeight;
            this.labelSchTimeScale.Content = SchedulerResource.Label_Cfg_TimeScale;
            this.labelColHeadBG.Content = SchedulerResource.Label_Cfg_ColHeadBackground;
            this.labelPeakTimeBG.Content = SchedulerResource.Label_Cfg_PeakTimeBackground;
            this.labelOffPeakTimeBG.Content = SchedulerResource.Label_Cfg_OffPeakTimeBackground;
            // The two resource lines are joined with the platform newline, so the label shows them
            // on separate lines.
            this.labelSchInfo.Content = SchedulerResource.Msg_Cfg_SchTimeInfo1 + Environment.NewLine + SchedulerResource.Msg_Cfg_SchTimeInfo2;
            // Captions such as From, To, Name, Contact and Address get a colon added in code,
            // while Email, Phone and Cell show the bare resource text.
            this.labelFrom.Content = SchedulerResource.C_From + ":";
            this.labelTo.Content = SchedulerResource.C_To + ":";
            this.labelApptTooltip.Content = SchedulerResource.Label_Appt_Tooltip;
            this.labelLocale.Content = SchedulerResource.Msg_DateTime_Currency;
            // The leading space shifts the business heading text right by one character.
            this.labelBusiness.Content = " " + SchedulerResource.C_Business_Setting;
            this.labelName.Content = SchedulerResource.C_Name + ":";
            this.labelContact.Content = SchedulerResource.C_Contact + ":";
            this.labelAddress.Content = SchedulerResource.C_Address + ":";
            this.labelOtherInfo.Content = SchedulerResource.C_Other;
            this.ChooseLogo.Content = SchedulerResource.C_Select;
            this.ClearLogo.Content = SchedulerResource.C_Clear;
            this.labelEmail.Content = SchedulerResource.C_Email;
            this.labelWorkPhone.Content = SchedulerResource.C_Phone;
            this.labelCellPhone.Content = SchedulerResource.C_Cell;
            // Builds a six-line logo hint: image support, the image list, a blank separator line,
            // the recommended size, the pixel note and the size limit.
            this.labelImageSupport.Content = SchedulerResource.Msg_Vender_Logo_ImageSupport + Environment.NewLine + SchedulerResource.Msg_Vender_Logo_Images + Environment.NewLine + Environment.NewLine + SchedulerResource.Msg_Vender_Logo_RecommendedSize + Environment.NewLine+ SchedulerResource.Msg_Vender_Logo_Pixel+Environment.NewLine+ SchedulerResource.Msg_Max_2mb;
            this.lableWaterMark.Content = SchedulerResource.C_Watermark;
            // The font-size selector gets only a tooltip, not a caption.
            this.WaterMarkFontSizes.ToolTip = SchedulerResource.ToolTip_Font_Size;
            this.labelFooterMsg.Content = SchedulerResource.Label_Vender_FooterMsg + ":";

            this.labelInvoice.Content = SchedulerResource.C_Invoice;

            labelWorkHour.Content = SchedulerResource.C_WorkingHour;
        }
    }
}
