/*
 * Builds multi-line CRLF-separated display strings for appointments, converting UTC start and end
 * times to the account's local time through acct.FromUtc. The three methods range from a short
 * status card to a full summary with client, invoice, file number, resources and first remark.
 */
using AppResource;
using Common.Util;
using RemoteDto;

namespace MySchedular.Util
{
    public class ApptUtil
    {
        public static string Desc(ApptDto appt, AccountDto acct)
        {
            // The client line is always the generic unknown-client resource text, never a real
            // name.
            return appt.Status
                   + "\r\n" + SchedulerResource.Msg_Appt_UnknownClient
                   + " \r\n" + acct.FromUtc(appt.StartTime).ToShortTimeString() + " ~ " + acct.FromUtc(appt.EndTime).ToShortTimeString()
                   + "\r\n" + appt.ServiceName;
        }

        public static string ApptLabel(ApptDto appt, AccountDto acct)
        {
            // No separator sits between service name and start time, and full date-time strings
            // are used rather than short times.
            var label = appt.ServiceName + acct.FromUtc(appt.StartTime) + " ~ " + acct.FromUtc(appt.EndTime);
            return label;
        }

        public static string ApptItemDesc(ApptComplex appt, AccountDto acct)
        {
            var info = "[#"+appt.Appt.ApptNo+"] "+appt.StatusStr+"\r\n";

            if (!string.IsNullOrEmpty(appt.Client.Notes)) //indicate this client have notes
                info += "(*)"+appt.Client.NameAndNo+"\r\n";
            else
                info += appt.Client.NameAndNo+"\r\n";
            
            info += appt.Appt.ServiceName + "\r\n";


            // The invoice line appears only when invoice info is attached and its id is non-empty.
            if (appt.InvoiceInfo != null && !string.IsNullOrEmpty(appt.InvoiceInfo.InvoiceId))
                info += SchedulerResource.C_Invoice+" [" + appt.InvoiceInfo.InvoiceNo + "]\r\n";
           
            if (!string.IsNullOrEmpty(appt.Client.FileNo))
                info += "[" + appt.Client.FileNo + "] ";
          
            info += appt.Client.ContactStr + "\r\n"
            + acct.FromUtc(appt.Appt.StartTime) + " ~ " + acct.FromUtc(appt.Appt.EndTime) + "\r\n";

            // The provider line is printed only when secondary resources exist; the primary name
            // then leads, e.g. "A , B , C".
            if (appt.SecResource != null && appt.SecResource.Count > 0)
            {
                info += SchedulerResource.C_ProvidedBy+": " + appt.PriResource.Name;
                foreach (ResourceInfoDto res in appt.SecResource)
                {
                    info += " , " + res.Name;
                }
            }


            // Only the first remark is shown, and only if its message is non-empty.
            if (appt.Remarks.Count > 0 && !string.IsNullOrEmpty(appt.Remarks[0].Msg))
                info += "\r\n" + SchedulerResource.C_Remark+":\r\n" + appt.Remarks[0].Msg;
          
            return info;
        }
    }
}
