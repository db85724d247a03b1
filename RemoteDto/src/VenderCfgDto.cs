/*
 * Holds a vendor's settings: name, main-or-branch flag, contact and address text, invoice footer
 * and watermark, logo id, and phone, email and intro fields. Three JSON-ignored getters build
 * display text from these values. Display gives the name with "Main" or "Branch" and a contact
 * line, ContactStr gives phone and email, and Label gives a bracketed tag before the name.
 */
using System;

namespace RemoteDto
{
    [Serializable]
    public class VenderCfgDto : TrackableDto
    {
        public string Name { get; set; }
        public bool IsMaster { get; set; }
        public string Contact{ get; set; }
        public string Adr1{ get; set; }
        public string Adr2{ get; set; }
        public string Other{ get; set; }
        public string InvoiceFooter { get; set; }
        public string LogoId{ get; set; }


        // Others
        public string CellPhone{ get; set; }
        public string WorkPhone{ get; set; }
        public string WeChat{ get; set; }
        public string Email{ get; set; }
        public string Intro{ get; set; }



        public string InvoiceWaterMark { get; set; }
        /// <summary>
        /// Font size of the invoice watermark, in points.
        /// </summary>
        public int InvoiceWaterMarkFontSize { get; set; }


        [Newtonsoft.Json.JsonIgnore]
        public string Display{
            get{
                // Gives "Name(Main)" or "Name(Branch)" by IsMaster, then CRLF and Contact.
                string display = Name+"(";
                if(IsMaster)
                {
                    display+="Main";
                }else
                {
                    display+="Branch";
                }
                display+=")"+"\r\n"+Contact;

                return display;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string ContactStr{
            get{
                string str = "";
                // Each part is added only when it is non-empty and ends with a trailing space. The
                // result is an empty string when both are missing.
                if(!string.IsNullOrEmpty(WorkPhone))
                {
                    str+="Tel: "+WorkPhone+" ";
                }
                if(!string.IsNullOrEmpty(Email))
                {
                    str+="Email: "+Email+" ";
                }
                return str;
            }
        }

        [Newtonsoft.Json.JsonIgnore]
        public string Label{
            get{
                // Gives, for example, "[Branch] Downtown" when IsMaster is false.
                string str = "[";
                if(IsMaster)
                {
                    str+="Main";
                }else
                {
                    str+="Branch";
                }
                str+="] "+Name;

                return str;
            }

        }


    }

}
