/*
 * Holds one paid expense (vender, date, amount, title, record number and document id) and formats
 * a two-line summary of it.
 */
using Common.Util;
using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    [Serializable]
    public class ExpenseDto : TrackableDto
    {
        #region required
        public String VenderId { get; set; }
        public String VenderName { set; get; }
        public DateTime PayDate { set; get; }
        public Decimal Amount { set; get; }
        public String Title { set; get; }
        public int RecordNo { set; get; }
        public String DocId { set; get; }
        #endregion

        #region non-json
        [JsonIgnore]
        public String Display
        {
            get
            {
                // The date uses the current culture's short pattern and the amount goes through
                // StrUtil.ToCurrency; the vender name sits on its own line after a CRLF.
                return "[Expense] " + PayDate.ToShortDateString() + "  " + Title + "  " + StrUtil.ToCurrency(Amount) + "\r\n" + VenderName;
            }
        }
        #endregion
    }
}
