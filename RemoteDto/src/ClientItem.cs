/*
 * Holds one client's record for lists and summaries: number, file number, name, birth date parts,
 * address, phones, email, location, credit and points. From these it builds the strings shown for
 * the client: name with number, a multi-line contact block, a phone summary and a yes/no active
 * label.
 */
using AppResource;
using Common;
using Common.Util;
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class ClientItem : IdentifiableDto
    {
        #region required
        public int RecordNo { get; set; }
        public String FileNo { get; set; }
        public String Label { get; set; }
        public String Name { get; set; }
        public Gender Gender { get; set; }
        public int BirthDay { get; set; }
        public int BirthMonth { get; set; }
        public int BirthYear { get; set; }
        public String Title { get; set; }
        public String Adrs { get; set; }
        public String City { get; set; }
        public String Province { get; set; }
        public String Country { get; set; }
        public String PostCode { get; set; }
        public String HomePhone { get; set; }
        public String WorkPhone { get; set; }
        public String CellPhone { get; set; }
        public String Email { get; set; }
        public String Other { get; set; }
        public String Notes { get; set; }
        public Boolean IsActive { get; set; }
        public DateTime? LastVisit { get; set; }
        public String VenderId { get; set; }
        public String VenderName { get; set; }
        public String PreferedContact { get; set; }
        public decimal InStoreCredit { get; set; }
        public decimal InStorePoint { get; set; }
        #endregion
        #region non-json

        [JsonIgnore]
        public String NameAndNo
        {
            get
            {
                // Name "Ann" with RecordNo 12 gives "Ann (12)".
                String nn = Name + " (" + RecordNo + ")";
                return nn;
            }
        }
        [JsonIgnore]
        public String Desc
        {
            get
            {
                // Fields are joined with CRLF breaks, and a null or empty field leaves its line in
                // place rather than removing it; the three phone lines are prefixed with labels
                // from the resource file.
                String desc = Name
                    + "\r\n" + SchedulerResource.C_Work + " " + WorkPhone
                    + "\r\n" + SchedulerResource.C_Mobile + " " + CellPhone
                    + "\r\n" + SchedulerResource.C_Home + " " + HomePhone
                    + "\r\n" + Email
                    + "\r\n" + Adrs
                    + "\r\n" + City + " " + Province + " " + PostCode
                    + "\r\n" + Country;
                return desc;
            }
        }
        [JsonIgnore]
        public String PhoneStr
        {
            get
            {
                // Only non-empty phones are appended, in work, home, cell order, each as a space,
                // its resource label in parentheses, then the number with no gap between them. A
                // non-empty result therefore begins with a space, and with no phone set the result
                // is empty.
                String phone = "";

                if (!String.IsNullOrEmpty(WorkPhone))
                {
                    phone = phone + " ("+ SchedulerResource.C_Work +")"+ WorkPhone;
                }
                if (!String.IsNullOrEmpty(HomePhone))
                {
                    phone = phone + " (" + SchedulerResource.C_Home + ")" + HomePhone;
                }
                if (!String.IsNullOrEmpty(CellPhone))
                {
                    phone = phone + " (" + SchedulerResource.C_Cell + ")" + CellPhone;
                }
                return phone;
            }
        }
        [JsonIgnore]
        public String IsActiveLabel
        {
            get
            {
                // Maps the active flag to the resource yes or no text.
                if (!IsActive)
                {
                    return SchedulerResource.C_NO;
                }
                else
                {
                    return SchedulerResource.C_YES;
                }
            }
        }

        #endregion
    }
}
