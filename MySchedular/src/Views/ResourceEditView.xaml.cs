/*
 * Edit window whose constructor fills its labels, the working-hour group box header and the add,
 * edit, remove, save and cancel buttons from SchedulerResource strings after the XAML loads.
 */
namespace MySchedular.Views {
    using System.Windows;
    using System.Windows.Controls;
    using AppResource;

    public partial class ResourceEditView : Window {

        /// <summary>    
        /// Initializes a new instance of the <see cref="ResourceEditView"/> class.    
        /// </summary>    
        public ResourceEditView() {
            // Runs before any assignment because it creates the controls those assignments
            // reference.
            InitializeComponent();

            labelResNo.Content = SchedulerResource.C_ResourceNo;
            // The header gets one space on each side, so the caption is two characters longer than
            // the bare working-hour string.
            grpBoxWorkingHour.Header = " " + SchedulerResource.C_WorkingHour + " ";
            labelResourceTitle.Content = SchedulerResource.C_Title;
            // The add, edit and remove buttons only receive captions here, and this constructor
            // attaches no handlers to them.
            AddNewTimeSpan.Content = SchedulerResource.C_Add;
            EditTimeSpan.Content = SchedulerResource.C_Edit;
            RemoveTimeSpan.Content = SchedulerResource.C_Remove;
            DoSave.Content = SchedulerResource.C_Save;
            DoCancel.Content = SchedulerResource.C_Cancel;
            labelEmail.Content = SchedulerResource.C_Email;
            labelName.Content = SchedulerResource.C_Name;
            labelRate.Content = SchedulerResource.C_Rate;
            labelActive.Content = SchedulerResource.C_Active;
            labelExtra.Content = SchedulerResource.Label_Resource_Extra;
            labelBranch.Content = SchedulerResource.C_Branch;
        }


    }
}
