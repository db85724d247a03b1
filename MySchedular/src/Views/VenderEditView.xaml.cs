/*
 * Sets the text of the vendor edit window once its XAML has been loaded. This covers three group
 * box headers, field labels, the logo and save buttons, a multi-line note on logo images, the
 * font-size and border option labels with their tooltips, and the footer message label. The System
 * using is needed here for Environment.NewLine in the logo note.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for VenderEditView.xaml
    /// </summary>
    public partial class VenderEditView : Window
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VenderEditView"/> class.
        /// </summary>
        public VenderEditView()
        {
            // This runs before any assignment, because the named controls stay null until the XAML
            // is loaded.
            InitializeComponent();

            // Each header is padded with one space on each side, so a header "Info" is shown as "
            // Info " where it sits on the group box frame.
            this.groupBoxVenderInfo.Header = " " + AppResource.SchedulerResource.Header_Vender_VenderInfo + " ";
            this.groupBoxVenderLogo.Header = " " + AppResource.SchedulerResource.Header_Vender_VenderLogo + " ";
            this.groupBoxVenderInvoiceSetting.Header = " " + AppResource.SchedulerResource.Header_Vender_InvoiceSetting + " ";

            this.labelName.Content = AppResource.SchedulerResource.C_Name + ":";
            this.labelContact.Content = AppResource.SchedulerResource.C_Contact + ":";
            this.labelAddress.Content = AppResource.SchedulerResource.C_Address + ":";
            this.labelOther.Content = AppResource.SchedulerResource.C_Other + ":";
            this.ChooseLogo.Content = AppResource.SchedulerResource.C_Select;
            this.ClearLogo.Content = AppResource.SchedulerResource.C_Clear;
            this.ViewInvoiceSample.Content = AppResource.SchedulerResource.Btn_Vender_InvoiceSample;
            this.SaveData.Content = AppResource.SchedulerResource.C_Save;
            // Four strings joined by line breaks form a five-line note: the first two strings, an
            // empty line produced by the doubled NewLine, then the last two.
            this.labelImageSupport.Content = AppResource.SchedulerResource.Msg_Vender_Logo_ImageSupport + Environment.NewLine
                                        + AppResource.SchedulerResource.Msg_Vender_Logo_Images + Environment.NewLine + Environment.NewLine
                                        + AppResource.SchedulerResource.Msg_Vender_Logo_RecommendedSize + Environment.NewLine
                                        + AppResource.SchedulerResource.Msg_Vender_Logo_Pixel;
            this.labelHeaderFontSize.Content = AppResource.SchedulerResource.C_Header;
            this.labelContentFontSize.Content = AppResource.SchedulerResource.C_Content;
            this.lableBorder.Content = AppResource.SchedulerResource.C_Border;
            this.lableWaterMark.Content = AppResource.SchedulerResource.C_Watermark;
            // The three font-size pickers share one tooltip string, while BorderSizes gets the
            // border-width one.
            this.HeaderFontSizeOptions.ToolTip = AppResource.SchedulerResource.ToolTip_Font_Size;
            this.ContentFontSizeOptions.ToolTip = AppResource.SchedulerResource.ToolTip_Font_Size;
            this.WaterMarkFontSizes.ToolTip = AppResource.SchedulerResource.ToolTip_Font_Size;
            this.BorderSizes.ToolTip = AppResource.SchedulerResource.ToolTip_Border_Width;
            this.labelFooterMsg.Content = AppResource.SchedulerResource.Label_Vender_FooterMsg + ":";
        }
    }
}
