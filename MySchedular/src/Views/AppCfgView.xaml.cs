/*
 * Builds a configuration window and, once InitializeComponent has created its named controls,
 * gives its five selector controls localized captions from the scheduler resources.
 */
#pragma warning disable 1591

namespace MySchedular.Views
{
    using System.Windows;

    using AppResource;

    public partial class AppCfgView : Window
    {
        public AppCfgView()
        {
            this.InitializeComponent();

            // The captions are set only after InitializeComponent, which creates these named
            // controls.
            this.SelectAppCfg.Content = SchedulerResource.C_Application;
            this.SelectOtherCfg.Content = SchedulerResource.C_License_Other;
            this.SelectVenderCfg.Content = SchedulerResource.Btn_AppCfg_VenderInvoice;
            this.SelectNotifyCfg.Content = SchedulerResource.C_Notification;
            this.SelectDyFieldCfg.Content = SchedulerResource.C_DataModel;
        }
    }
}
