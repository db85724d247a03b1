/*
 * Pairs an invoice with the account that formats its currency total and UTC billing date into
 * two-line display text.
 */
using MySchedular.Util;
using RemoteDto;

namespace MySchedular.Models
{
    public class InvoiceDtoModel
    {
        public RemoteDto.InvoiceDto Data { get; set; }

        public AccountDto Account { get; set; }

        public string Display
        {
            get
            {

                if (Data == null) return "";
                else
                {
                    // Only Data is null-checked, so Account must be assigned before Display is
                    // read.
                    string str = "#" + Data.InvoiceNo.ToString() + " " + AppResource.SchedulerResource.C_Total + ": " + Account.ToCurrency(Data.Total) + "\r\n" + Account.FromUtcToDate(Data.BillingDate);
                    return str;
                }

            }
        }
    }
}
