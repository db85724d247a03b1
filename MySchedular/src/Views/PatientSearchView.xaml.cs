/*
 * Search dialog window whose constructor sets the text of its input boxes, buttons, result grid
 * column headers and a text block from SchedulerResource strings. It only sets display text and
 * reads or writes no data.
 */
namespace MySchedular.Views {
    using System.Windows;
    using System.Windows.Controls;
    using AppResource;

    public partial class PatientSearchView : Window {

        /// <summary>    
        /// Initializes a new instance of the <see cref="PatientSearchView"/> class.    
        /// </summary>    
        public PatientSearchView() {
            // Creates the named controls from XAML; every assignment below would hit a null field
            // if it ran before this call.
            InitializeComponent();

            PatientName.ToolTip = SchedulerResource.Tip_App_InputCustomerName;
            // The name box's watermark joins the customer-name and file-number strings with a
            // slash, so the hint names both values.
            PatientName.Watermark = SchedulerResource.C_CustomerName + "/" + SchedulerResource.C_FileNo;
            Tel.ToolTip = SchedulerResource.Tip_App_InputCustomerPhone;
            Tel.Watermark = SchedulerResource.Tip_Patient_PhoneWaterMark;
            DoSearch.Content = SchedulerResource.C_Search;
            DoClear.Content = SchedulerResource.C_Clear;
            DoOk.Content = SchedulerResource.C_Ok;
            DoClose.Content = SchedulerResource.C_Close;
            dgTextCliId.Header = SchedulerResource.C_ID;
            dgTextFileNo.Header = SchedulerResource.C_FileNo;
            dgTextName.Header = SchedulerResource.C_Name;
            dgTextPhone.Header = SchedulerResource.C_Phone;
            dgTextIsActive.Header = SchedulerResource.C_Active;
            txtBlock.Text = SchedulerResource.C_AndOr;
        }


    }
}
