/*
 * Builds a customer-management view and, once its markup is loaded, fills the visible text of
 * every named control from the scheduler's resource strings. The constructor is the view's only
 * code. It reads each string once, when the view is created, and copies it onto the control's
 * Content, Header or ToolTip. The assignments are grouped by area: customer buttons, file import
 * and viewer, appointment grid, customer details form, in-store item grid and paging.
 */
using System.Windows;
using System.Windows.Controls;

namespace MySchedular.Views
{
    /// <summary>
    /// ManageCustTabView.xaml 的交互逻辑
    /// </summary>
    public partial class ManageCustTabView : UserControl
    {
        /// <summary>
        /// Control text comes only from these assignments. A resource string that changes after
        /// construction is not shown until the view is rebuilt or the property is assigned again.
        /// </summary>
        public ManageCustTabView()
        {
            // This must run first: it loads the markup and binds every named control to its field.
            // Any assignment placed before it would find those fields still null.
            InitializeComponent();

            // First pass over the customer buttons. DoDelPatient is set only here. Any button
            // assigned again in the later customer-button block keeps that later value.
            OpenPatientSearchView.Content = AppResource.SchedulerResource.C_Search;
            DoAddPatient.Content = AppResource.SchedulerResource.C_New;
            DoEditPatient.Content = AppResource.SchedulerResource.C_Modify;
            DoUnSelectPatient.Content = AppResource.SchedulerResource.C_Close;
            DoDelPatient.Content = AppResource.SchedulerResource.C_Delete;
            OpenPatientSearchView.ToolTip= AppResource.SchedulerResource.Tip_Customer_Open;
            DoAddPatient.ToolTip= AppResource.SchedulerResource.Tip_Customer_New;
            DoEditPatient.ToolTip= AppResource.SchedulerResource.Tip_Customer_Modify;
            DoUnSelectPatient.ToolTip= AppResource.SchedulerResource.Tip_Customer_Close;
            DoDelPatient.ToolTip= AppResource.SchedulerResource.Tip_Customer_Delete;
            
            // Import menu and its source choices, set through Header rather than Content. Only the
            // scanner and document-feeder entries get a tooltip.
            miImport.Header= AppResource.SchedulerResource.C_Import;
            DoImportFile.Header= AppResource.SchedulerResource.Header_App_FromFileSystem;
            ImportFromScanner.Header= AppResource.SchedulerResource.Header_App_FromScanner;
            ImportFromAdf.Header= AppResource.SchedulerResource.Header_App_FromADF;
            AdvancedScan.Header= AppResource.SchedulerResource.Header_App_AdvScan;
            headerInStore.Header = AppResource.SchedulerResource.C_InStoreItem_Credit;
            ImportFromScanner.ToolTip= AppResource.SchedulerResource.Tip_App_ScannerImport;
            ImportFromAdf.ToolTip= AppResource.SchedulerResource.Tip_App_DocFeederImport;
            // File list commands and viewer toolbar. The delete and refresh entries use Header,
            // while the open, save-as, rename, rotate and zoom controls use Content.
            DoDeleteFile.Header= AppResource.SchedulerResource.C_Delete;
            DoRefreshFiles.Header= AppResource.SchedulerResource.C_Refresh;
            DoOpenFile.Content= AppResource.SchedulerResource.C_Open;
            DoSaveFileAs.Content= AppResource.SchedulerResource.C_SaveAs;
            DoRenameFile.Content= AppResource.SchedulerResource.C_Rename;
            DoRotate.Content= AppResource.SchedulerResource.C_Rotate;
            ZoomIn.Content= AppResource.SchedulerResource.C_ZoomIn;
            ZoomOut.Content= AppResource.SchedulerResource.C_ZoomOut;
            // Open and save-as reuse their button text as the tooltip. Rename, rotate and zoom get
            // separate tip strings.
            DoOpenFile.ToolTip= AppResource.SchedulerResource.C_Open;
            DoSaveFileAs.ToolTip= AppResource.SchedulerResource.C_SaveAs;
            DoRenameFile.ToolTip= AppResource.SchedulerResource.Tip_App_DoRename;
            DoRotate.ToolTip= AppResource.SchedulerResource.Tip_App_DoRotate;
            ZoomIn.ToolTip= AppResource.SchedulerResource.Tip_App_DoZoomIn;
            ZoomOut.ToolTip= AppResource.SchedulerResource.Tip_App_DoZoomOut;
            // Column headers of the file list: name, type and creation date.
            FileName.Header= AppResource.SchedulerResource.C_FileName;
            dgTextType.Header= AppResource.SchedulerResource.C_Type;
            dgTextCreateDate.Header= AppResource.SchedulerResource.Header_App_CreateDate;

            // Second pass over the customer buttons, overriding the first. For example,
            // OpenPatientSearchView first gets C_Search at the top, but this line leaves it
            // showing C_Open. DoRefreshSelectPatient appears only in this block, and its tooltip
            // reuses the plain refresh text.
            OpenPatientSearchView.Content = AppResource.SchedulerResource.C_Open;
            DoEditPatient.Content = AppResource.SchedulerResource.C_Modify;
            DoRefreshSelectPatient.Content = AppResource.SchedulerResource.C_Refresh;
            DoUnSelectPatient.Content = AppResource.SchedulerResource.C_Close;
            DoAddPatient.Content = AppResource.SchedulerResource.C_New;
            OpenPatientSearchView.ToolTip= AppResource.SchedulerResource.Tip_Customer_Open;
            DoEditPatient.ToolTip= AppResource.SchedulerResource.Tip_Customer_Modify;
            DoRefreshSelectPatient.ToolTip= AppResource.SchedulerResource.C_Refresh;
            DoUnSelectPatient.ToolTip= AppResource.SchedulerResource.Tip_Customer_Close;
            DoAddPatient.ToolTip= AppResource.SchedulerResource.Tip_Customer_New;
            
            // Appointment tab: the customer and appointment-count labels, the tab header, and a
            // grid tooltip telling the user to double-click a row. The column headers follow in
            // display-neutral order.
            labelCustomer.Content = AppResource.SchedulerResource.C_Customer;
            labelAppointmentCount.Content = AppResource.SchedulerResource.label_Customer_ApptNumber;
            headerAppointments.Header = AppResource.SchedulerResource.Header_Customer_Appointments;
            MyAppts.ToolTip = AppResource.SchedulerResource.Msg_DoubleClick_To_Open;
            dgTextApptNo.Header = AppResource.SchedulerResource.C_ApptNo;
            dgTextService.Header = AppResource.SchedulerResource.C_Service;
            dgTextLocation.Header = AppResource.SchedulerResource.C_Location;
            dgTextServiceStart.Header = AppResource.SchedulerResource.Header_Customer_ServiceStart;
            dgTextServiceEnd.Header = AppResource.SchedulerResource.Header_Customer_ServiceEnd;
            dgTextFee.Header = AppResource.SchedulerResource.C_Fee;
            dgTextStatus.Header = AppResource.SchedulerResource.C_Status;
            dgTextCloseAt.Header = AppResource.SchedulerResource.Header_Customer_CloseAt;
            dgTextInvoiceNo.Header = AppResource.SchedulerResource.C_InvoiceNo;
            dgTextInvoiceBalance.Header = AppResource.SchedulerResource.Header_Customer_InvoiceBalance;
            dgTextRemark.Header = AppResource.SchedulerResource.C_Remark;
            dgTextProvidedBy.Header = AppResource.SchedulerResource.C_ProvidedBy;
            // The consumed-location column shares C_Location with the appointment location column,
            // so both headers read the same.
            dgConsumedAt.Header = AppResource.SchedulerResource.C_ConsumedAt;
            dgConsumedLoc.Header = AppResource.SchedulerResource.C_Location;
            
            
            // Customer details form. Section captions (basic info, contact, address, notes) are
            // set without a trailing colon.
            headerCustInfo.Header = AppResource.SchedulerResource.C_Info;
            labelBasicInfo.Content = AppResource.SchedulerResource.C_BasicInfo;
            // Field labels get ":" appended here, so the resource strings must not contain a colon
            // themselves. For example, C_Name set to "Name" displays as "Name:".
            labelGender.Content = AppResource.SchedulerResource.C_Gender + ":";
            labelName.Content = AppResource.SchedulerResource.C_Name + ":";
            // Section caption: no colon added, unlike the field labels around it.
            labelContact.Content = AppResource.SchedulerResource.C_Contact;
            labelHomePhone.Content = AppResource.SchedulerResource.Label_Patient_HomePhone + ":";
            labelBusinessPhone.Content = AppResource.SchedulerResource.Label_Patient_BusinessPhone + ":";
            labelMobilePhone.Content = AppResource.SchedulerResource.Label_Patient_MobilePhone + ":";
            labelEmail.Content = AppResource.SchedulerResource.Label_Patient_Email+ ":";
            labelOther.Content = AppResource.SchedulerResource.C_Other + ":";
            // The transaction-history tab header is set in the middle of the contact fields, but
            // it only affects that tab.
            tabTranHistory.Header = AppResource.SchedulerResource.C_TranHistory;
            labelAddress.Content = AppResource.SchedulerResource.C_Address;
            labelStreet.Content = AppResource.SchedulerResource.C_Street + ":";
            labelCity.Content = AppResource.SchedulerResource.C_City + ":";
            labelState.Content = AppResource.SchedulerResource.Label_Patient_State + ":";
            labelCountry.Content = AppResource.SchedulerResource.Label_Patient_Country + ":";
            labelPostCode.Content = AppResource.SchedulerResource.Label_Patient_PostCode + ":";
            labelNotes.Content = AppResource.SchedulerResource.C_Notes;
            labelRefer.Content= AppResource.SchedulerResource.Label_ReferredBy + ":";
            labelDyProperty.Content = AppResource.SchedulerResource.C_SelfDefinedProperty;
            
            // In-store item credit grid. The status column reuses C_Status, and the created and
            // operator columns use the generic C_CreatedAt and C_Operator strings.
            InStoreSum.ToolTip = AppResource.SchedulerResource.ToolTip_InStoreItemSum;
            dgItemConsumed.Header = AppResource.SchedulerResource.C_Status;
            dgItemName.Header= AppResource.SchedulerResource.C_Name;
            dgAddDate.Header= AppResource.SchedulerResource.C_CreatedAt;
            dgAddBy.Header= AppResource.SchedulerResource.C_Operator;
            dgItemValue.Header= AppResource.SchedulerResource.C_Value;
            dgItemSourceInvoiceNo.Header= AppResource.SchedulerResource.C_SourceInvoice;
            dgConsumedBy.Header= AppResource.SchedulerResource.C_ConsumedInvoice;
            // The in-store item toolbar buttons have only tooltips assigned here, no Content.
            AddInStoreItem.ToolTip = AppResource.SchedulerResource.C_Add;
            RemoveInStoreItem.ToolTip = AppResource.SchedulerResource.C_Remove;
            OpenHistoryItem.ToolTip= AppResource.SchedulerResource.C_Edit;
            RefreshHistoryItems.ToolTip = AppResource.SchedulerResource.C_Refresh;

            // Search-by-number tooltip and the previous/next page buttons for the appointment
            // list. These are the last controls localised.
            CustNoSearch.ToolTip = AppResource.SchedulerResource.Msg_Search_By_Client_File_NO;
            ApptListPrev.Content = AppResource.SchedulerResource.C_PreviousPage;
            ApptListNext.Content = AppResource.SchedulerResource.C_NextPage;
        }

    }
}
