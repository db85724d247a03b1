/*
 * Applies localized text to the email-template tab: headers for the new-appointment and
 * cancelled-appointment groups, a title label and a content label for each group, and the save
 * button caption. These assignments need the controls that InitializeComponent creates, so they
 * come after it.
 */
using MySchedular.Com;
using MySchedular.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// Interaction logic for EmailTmplCfgTabView.xaml
    /// </summary>
    public partial class EmailTmplCfgTabView : UserControl
    {
        public EmailTmplCfgTabView()
        {
            InitializeComponent();
            grpApptNew.Header = AppResource.SchedulerResource.Header_APPTINFO;
            grpApptCancel.Header = AppResource.SchedulerResource.Header_APPTCANCEL;
            labelContent.Content = AppResource.SchedulerResource.C_Content;
            labelContent1.Content = AppResource.SchedulerResource.C_Content;
            labelTitle.Content = AppResource.SchedulerResource.C_MsgTitle;
            labelTitle1.Content = AppResource.SchedulerResource.C_MsgTitle;
            SaveData.Content = AppResource.SchedulerResource.C_Save;
        }
    }
}
