/*
 * A recorded expense paid to a vendor. Display gives two lines: a fixed expense tag, the date, the
 * title and the formatted amount, then the vendor name.
 */
using System;
using Common.Util;
using FileHelpers;

namespace Dto {
    [Serializable]
    public class PayoutDto : TrackableDto {

        public string VenderId { get; set; }

        public string VenderName { get; set; }

        public DateTime PayoutDate { get; set; }

        public decimal Amount { get; set; }

        public string Title { get; set; }

        public int RecordNo { get; set; }

        public string DocId { get; set; }

        public string Display {
            get {
                return "[花费] " + PayoutDate.ToShortDateString() + "  " + Title + "  "
                    + Common.Util.StrUtil.ToCurrency(Amount) + "\r\n" + VenderName;
            }
        }

    }
}
