/*
 * Dialog window whose constructor, once the XAML has built its controls, sets the text of its
 * label and its two buttons from SchedulerResource strings.
 */
namespace MySchedular.Views {
    using System.Windows;
    using System.Windows.Controls;
    using AppResource;

    public partial class FileEditView : Window {

        /// <summary>    
        /// Initializes a new instance of the <see cref="FileEditView"/> class.    
        /// </summary>    
        public FileEditView() {
            // Must run first, because the named controls assigned below are only created when the
            // XAML is loaded here.
            InitializeComponent();
            labelChangeFileName.Content = SchedulerResource.Label_FileEdit_ChangeFileName;

            DoSave.Content = SchedulerResource.C_Ok;
            DoClose.Content = SchedulerResource.C_Cancel;
            // The cancel button's tooltip reuses its caption string, while the save button gets a
            // separate tip string.
            DoClose.ToolTip = SchedulerResource.C_Cancel;
            DoSave.ToolTip = SchedulerResource.Tip_FileEdit_SaveNewFile;

        }


    }
}
