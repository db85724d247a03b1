/*
 * Builds the patient edit window and sets the captions of its labels, buttons and the active
 * control from the localized scheduler resources right after InitializeComponent creates the named
 * controls. Field labels get a trailing colon appended in code. Section headings such as contact,
 * address, notes and properties, and the referral and custom labels, keep the resource text as is.
 */
#pragma warning disable 1591

namespace MySchedular.Views
{
    using System.Windows;

    using AppResource;

    public partial class PatientEditView : Window
    {
        public PatientEditView()
        {
            this.InitializeComponent();

            // labelFileNO and Patient_PatientNo both get the same file number caption with a
            // colon.
            this.labelFileNO.Content = SchedulerResource.C_FileNo + ":";
            this.labelId.Content = SchedulerResource.C_ID + ":";
            this.Patient_PatientNo.Content = SchedulerResource.C_FileNo + ":";
            // Patient_IsActive gets the active text without a colon, unlike the field labels
            // around it.
            Patient_IsActive.Content = SchedulerResource.C_Active;
            this.labelLastFirstName.Content = SchedulerResource.Label_Patient_LastFirstName + ":";
            this.labelGender.Content = SchedulerResource.C_Gender + ":";
            this.labelContact.Content = SchedulerResource.C_Contact;
            this.labelHomePhone.Content = SchedulerResource.Label_Patient_HomePhone + ":";
            this.labelBusinessPhone.Content = SchedulerResource.Label_Patient_BusinessPhone + ":";
            this.labelMobilePhone.Content = SchedulerResource.Label_Patient_MobilePhone + ":";
            this.labelEmail.Content = SchedulerResource.Label_Patient_Email + ":";
            this.labelOther.Content = SchedulerResource.C_Other + ":";
            this.labelAddress.Content = SchedulerResource.C_Address;
            this.labelStreet.Content = SchedulerResource.C_Street + ":";
            this.labelCity.Content = SchedulerResource.C_City + ":";
            this.labelState.Content = SchedulerResource.Label_Patient_State + ":";
            this.labelCountry.Content = SchedulerResource.Label_Patient_Country + ":";
            this.labelPostCode.Content = SchedulerResource.Label_Patient_PostCode + ":";
            this.labelNotes.Content = SchedulerResource.C_Notes;
            this.DoSave.Content = SchedulerResource.C_Save;
            this.DoClose.Content = SchedulerResource.C_Cancel;

            this.RefBy.Content = SchedulerResource.Label_ReferredBy;
            this.CustLabel.Content = SchedulerResource.Label_Cust_Label;
            // The custom label gets both a caption and a tooltip, each from its own resource
            // entry.
            this.CustLabel.ToolTip = SchedulerResource.Tooltip_Cust_Label;

            this.labelProperties.Content = SchedulerResource.C_SelfDefinedProperty;
        }
    }
}
