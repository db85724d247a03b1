/*
 * Builds the scanner settings tab and gives its group box, save, select and clear buttons, and
 * device label localized captions after the XAML controls are created.
 */
#pragma warning disable 1591

namespace MySchedular.Views
{
    using System.Windows;
    using System.Windows.Controls;

    using AppResource;


    public partial class OtherTabView : UserControl
    {
        public OtherTabView()
        {
            this.InitializeComponent();
            // The header pads the localized text with one space on each side.
            this.grpBoxScanSetting.Header = " " + SchedulerResource.Header_Other_ScannerSetting + " ";
            this.SaveData.Content = SchedulerResource.C_Save;
            this.ChooseScanner.Content = SchedulerResource.C_Select;
            this.labelScannerDevice.Content = SchedulerResource.Label_Other_ScanDevice;
            this.ClearScanner.Content = SchedulerResource.C_Clear;
        }
    }
}
