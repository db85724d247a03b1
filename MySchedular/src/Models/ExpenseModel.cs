/*
 * Formats the wrapped expense as display text: the pay date in the current culture's short
 * pattern, rendered with the account's locale, then the title and the currency amount, and the
 * vendor name on a new line.
 */
using MySchedular.Com;
using Common.Util;
using MySchedular.Util;
using RemoteDto;
using System;
using System.Globalization;

namespace MySchedular.Models
{
    public class ExpenseModel
    {
        public ExpenseDto Data { get; set; }

        public string Display
        {
            get
            {
                return "[Expense] " + Data.PayDate.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern, AppContext.Instance.Account.LocaleInfo) + "  "
                + Data.Title + "  " + StrUtil.ToCurrency(Data.Amount) + "\r\n" + Data.VenderName;
            }
        }
    }
}
