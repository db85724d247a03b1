/*
 * Holds one client's contact and address data and builds display text from it. The JsonIgnore
 * members are left out of JSON and are recomputed from the stored fields on every read; nothing is
 * cached. Layouts that share fields differ on purpose. AddrDesc, PhoneDesc and Desc put each part
 * on its own CRLF line. PhoneStr and ContactStr join parts with commas. BillingStr and
 * BillingHtmlStr give a fixed four-line block, the HTML form encoded for markup. Labels come from
 * SchedulerResource, so the text follows the current resource culture, while FullName and Gender
 * are inherited.
 */
using AppResource;
using Common;
using Common.Util;
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    /// <summary>
    /// Full client record. New clients start active.
    /// </summary>
    [Serializable]
    public class ClientDto : PersonDto
    {
        public ClientDto()
        {
            // A deserializer that builds the object through this constructor keeps IsActive true
            // when the payload has no IsActive member.
            IsActive = true;
        }

        #region required
        /// <summary>
        /// Used by NameAndNo and IdInfo; an unset value shows as 0, as in "Name (0)".
        /// </summary>
        public int RecordNo { get; set; }
        public String Label { get; set; }
        public String FileNo { get; set; }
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
        /// <summary>
        /// This is a public field, not a property, so the other members never read it. Json.NET
        /// still serializes public fields by default, so it stays in the payload.
        /// </summary>
        public String PreferedContact;
        public String Notes { get; set; }
        public Boolean IsActive { get; set; }
        public String VenderId { get; set; }
        public String LogoId { get; set; }        
        #endregion
        #region Json Ignore
        /// <summary>
        /// Uses FullName from the base class. Example: "Name (42)".
        /// </summary>
        [JsonIgnore]
        public String NameAndNo
        {
            get
            {
                // A null FullName adds nothing, so a client numbered 42 with no name gives "
                // (42)".
                return FullName + " (" + RecordNo + ")";
            }
        }
        [JsonIgnore]
        public String NameAndNoAndStatus
        {
            get
            {
                // Four spaces separate the number from the localized active or inactive label, as
                // in "Name (42)    " followed by that label.
                return NameAndNo + "    " + (IsActive ? SchedulerResource.C_Active : SchedulerResource.C_Inactive);
            }
        }
        /// <summary>
        /// Any value other than FEMALE, including an unset one, shows as male.
        /// </summary>
        [JsonIgnore]
        public String GenderAsStr
        {
            get
            {
                if (!Gender.Equals(Gender.FEMALE))
                {
                    return SchedulerResource.C_Gender_M;
                }
                else
                {
                    return SchedulerResource.C_Gender_F;
                }
            }
        }
        [JsonIgnore]
        public String IsActiveAsStr
        {
            get
            {
                // Maps the flag to the localized yes or no label.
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
        /// <summary>
        /// Each non-empty part goes on its own line, and the result ends with CRLF. Returns an
        /// empty string when all parts are empty.
        /// </summary>
        [JsonIgnore]
        public String AddrDesc
        {
            get
            {
                // City is not part of this text. BillingStr is the member that includes it.
                String addr = "";
                if (!String.IsNullOrEmpty(Adrs))
                {
                    addr = addr + Adrs + "\r\n";
                }
                if (!String.IsNullOrEmpty(Province))
                {
                    addr = addr + Province + "\r\n";
                }
                if (!String.IsNullOrEmpty(Country))
                {
                    addr = addr + Country + "\r\n";
                }
                if (!String.IsNullOrEmpty(PostCode))
                {
                    addr = addr + PostCode + "\r\n";
                }
                return addr;
            }
        }
        /// <summary>
        /// Each phone line ends with CRLF. Email and then Other are appended as-is, without
        /// separators.
        /// </summary>
        [JsonIgnore]
        public String PhoneDesc
        {
            get
            {
                String phone = "";

                // Phones are added in a fixed order: work, mobile, then home. Each is prefixed by
                // its localized label and a space.
                if (!String.IsNullOrEmpty(WorkPhone))
                {
                    phone = phone + SchedulerResource.C_Work + " " + WorkPhone + "\r\n";
                }
                if (!String.IsNullOrEmpty(CellPhone))
                {
                    phone = phone + SchedulerResource.C_Mobile + " " + CellPhone + "\r\n";
                }
                if (!String.IsNullOrEmpty(HomePhone))
                {
                    phone = phone + SchedulerResource.C_Home + " " + HomePhone + "\r\n";
                }
                if (!String.IsNullOrEmpty(Email))
                {
                    phone += Email;
                }
                if (!String.IsNullOrEmpty(Other))
                {
                    phone += Other;
                }
                return phone;
            }
        }
        [JsonIgnore]
        public String PhoneStr
        {
            get
            {
                // Each part is "label:value" with no space. Every part except Other is followed by
                // a comma, so with only a work phone of 555 the result is the work label followed
                // by ":555,".
                String p = "";
                if (!String.IsNullOrEmpty(WorkPhone))
                {
                    p = p + SchedulerResource.C_Work + ":" + WorkPhone + ",";
                }
                if (!String.IsNullOrEmpty(CellPhone))
                {
                    p = p + SchedulerResource.C_Mobile + ":" + CellPhone + ",";
                }
                if (!String.IsNullOrEmpty(HomePhone))
                {
                    p = p + SchedulerResource.C_Home + ":" + HomePhone + ",";
                }
                if (!String.IsNullOrEmpty(Email))
                {
                    p = p + SchedulerResource.C_Email+":" + Email + ",";
                }
                if (!String.IsNullOrEmpty(Other))
                {
                    p = p + SchedulerResource.C_Other + ":" + Other;
                }
                return p;
            }
        }
        /// <summary>
        /// Order: bracketed FileNo, name and number, phones, email, address parts. Notes come last
        /// after a blank line, under a notes heading.
        /// </summary>
        [JsonIgnore]
        public String Desc
        {
            get
            {
                String desc = "";
                if (!String.IsNullOrEmpty(FileNo))
                {
                    // No space follows the bracket, so FileNo F1 and NameAndNo "Ann (42)" give
                    // "[F1]Ann (42)".
                    desc = desc + "[" + FileNo + "]";
                }
                // The name line is always present, even when every other field is empty.
                desc = desc + NameAndNo + "\r\n";
                if (!String.IsNullOrEmpty(WorkPhone))
                {
                    desc = desc + SchedulerResource.C_Work + " " + WorkPhone + "\r\n";
                }
                if (!String.IsNullOrEmpty(CellPhone))
                {
                    desc = desc + SchedulerResource.C_Mobile + " " + CellPhone + "\r\n";
                }
                if (!String.IsNullOrEmpty(HomePhone))
                {
                    desc = desc + SchedulerResource.C_Home + " " + HomePhone + "\r\n";
                }
                if (!String.IsNullOrEmpty(Email))
                {
                    desc = desc + Email + "\r\n";
                }
                if (!String.IsNullOrEmpty(Adrs))
                {
                    desc = desc + Adrs + "\r\n";
                }
                if (!String.IsNullOrEmpty(Province))
                {
                    desc = desc + Province + "\r\n";
                }
                if (!String.IsNullOrEmpty(Country))
                {
                    desc = desc + Country + "\r\n";
                }
                if (!String.IsNullOrEmpty(PostCode))
                {
                    desc = desc + PostCode + "\r\n";
                }
                if (!String.IsNullOrEmpty(Notes))
                {
                    // The CRLF adds a blank line before the heading. Notes itself gets no line
                    // break after it, so the text ends with the notes.
                    desc = desc + "\r\n"+SchedulerResource.C_Notes + ":\r\n" + Notes;
                }
                return desc;
            }
        }
        /// <summary>
        /// Same header as Desc: bracketed FileNo, then NameAndNo, then CRLF.
        /// </summary>
        [JsonIgnore]
        public String NameNoAndCredits
        {
            get
            {
                String desc = "";
                if (!String.IsNullOrEmpty(FileNo))
                {
                    desc = desc + "[" + FileNo + "]";
                }
                // Only this header is returned. No other field is read.
                desc = desc + NameAndNo + "\r\n";
                return desc;
            }
        }
        /// <summary>
        /// FullName must be non-null because ToUpper is called on it. Null phone or address parts
        /// render as empty, so the result always has four lines.
        /// </summary>
        [JsonIgnore]
        public String BillingStr
        {
            get
            {
                String desc = "";

                // Line breaks are added whatever the values, so an empty WorkPhone or Adrs still
                // leaves an empty line.
                desc += FullName.ToUpper() + "\r\n";
                desc += WorkPhone + "\r\n";
                desc += Adrs + "\r\n";
                // The four address parts are joined by single spaces even when some are empty.
                // City "Town" with the rest empty gives "Town" followed by three spaces.
                desc += City + " " + Province + " " + Country + " " + PostCode;

                return desc;
            }
        }
        /// <summary>
        /// Same layout as BillingStr, with &lt;br /&gt; as the line break.
        /// </summary>
        [JsonIgnore]
        public String BillingHtmlStr
        {
            get
            {
                String desc = "";

                // Each value is HTML-encoded before the br tag is appended, so characters such as
                // & or < in client data are escaped while the tags stay markup.
                desc += System.Net.WebUtility.HtmlEncode(FullName.ToUpper()) + "<br />";
                desc += System.Net.WebUtility.HtmlEncode(WorkPhone) + "<br />";
                desc += System.Net.WebUtility.HtmlEncode(Adrs) + "<br />";
                // The address parts are joined first and then encoded in a single call.
                desc += System.Net.WebUtility.HtmlEncode(City + " " + Province + " " + Country + " " + PostCode);

                return desc;
            }
        }
        /// <summary>
        /// The FileNo label is always shown; its value is empty when FileNo is null.
        /// </summary>
        [JsonIgnore]
        public String IdInfo
        {
            get
            {
                // Four spaces separate the two bracketed sections. RecordNo 42 and FileNo F7 give
                // the ID label in brackets, " 42", four spaces, then the FileNo label in brackets
                // and " F7".
                String desc = "[" + SchedulerResource.C_ID + "] " + RecordNo.ToString() + "    ";
                desc += "[" + SchedulerResource.C_FileNo + "] ";
                // Only null is tested. An empty FileNo also leaves the label with nothing after
                // it.
                if (FileNo != null)
                {
                    desc += FileNo;
                }
                return desc;
            }
        }
        /// <summary>
        /// Phones are joined with commas, and Email is appended last with no trailing comma.
        /// </summary>
        [JsonIgnore]
        public String ContactStr
        {
            get
            {
                String desc = "";
                // Unlike PhoneStr, a space rather than a colon follows each label. A trailing
                // comma stays when there is no Email, so a work phone of 555 alone gives the work
                // label followed by " 555,".
                if (!String.IsNullOrEmpty(WorkPhone))
                {
                    desc = desc + SchedulerResource.C_Work + " " + WorkPhone + ",";
                }
                if (!String.IsNullOrEmpty(CellPhone))
                {
                    desc = desc + SchedulerResource.C_Mobile + " " + CellPhone + ",";
                }
                if (!String.IsNullOrEmpty(HomePhone))
                {
                    desc = desc + SchedulerResource.C_Home + " " + HomePhone + ",";
                }
                if (!String.IsNullOrEmpty(Email))
                {
                    desc += Email;
                }
                return desc;
            }
        }
        #endregion
    }
}
