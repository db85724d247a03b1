/*
 * Turns an invoice search hit into two-line display text. The first line holds the invoice number,
 * customer name and currency total, and the second the billing date converted from UTC by the
 * attached account. Display is empty when no hit is set.
 */
using MySchedular.Util;
using RemoteDto;
using System;

namespace MySchedular.Models
{
    public class InvoiceSearchItemModel
    {
        public RemoteDto.InvoiceSearchItem Data { get; set; }

        public AccountDto Account { get; set; }

        public string Display
        {
            get
            {

                if (Data == null) return "";
                else
                {
                    String displayName = Data.LastName;

                    // A missing last name shows the first name alone; otherwise the name reads
                    // "Last, First", so Smith and Ann give "Smith, Ann".
                    if (String.IsNullOrEmpty(Data.LastName))
                    {
                        displayName = Data.FirstName;
                    }
                    else
                    {
                        displayName = displayName + ", " + Data.FirstName;
                    }

                    String str = "[" + Data.InvoiceNo.ToString() + "] " + AppResource.SchedulerResource.C_Customer + " \"" + displayName + "\", " + AppResource.SchedulerResource.C_Total + ": " + Account.ToCurrency(Data.Total) + "\r\n" + Account.FromUtcToDate(Data.BillingDate);
                    return str;
                }

            }
        }
    }
}
