/*
 * A summary row of an inventory bill for lists. It has the same header fields as
 * InventoryTransactionDto but no items, and Display composes a multi-line description.
 */
using System;
using Common;
using Common.Util;

namespace Dto {
    [Serializable]
    public class InventoryTransactionListItem : TrackableDto {

        public string Provider { get; set; }

        public string Warehouse  { get; set; }

        public decimal Discount { get; set; }

        public string OriBillNo  { get; set; }

        public DateTime OriDate  { get; set; }

        public int RecordNo {get; set;}

        public bool IsReceive {get; set;}

        public bool IsMerged  { get; set; }

        public bool IsVoid { get; set; }

        public string  Remark { get; set; }

        public decimal Total { get; set; }

        /// <summary>
        /// Starts with the record number and a receive or return tag, then adds the merged and void
        /// tags when they are set. The next part lists provider, warehouse, date and original bill
        /// number on one line, then total and discount on the following line. The merge date and
        /// user, taken from UpdatedAt and UpdatedBy, appear only when IsMerged is true.
        /// </summary>
        public string Display {
            get {
                var desc = "[" + RecordNo.ToString() + "]";
                if(IsReceive)
                    desc = desc + "[进货]";
                else
                    desc = desc + "[退货]";

                if(IsMerged)
                    desc = desc + "[已登帐]";

                if(IsVoid)
                    desc = desc + "[已作废]";

                desc = desc + "  " + Provider + " " + Warehouse + "   进/退货日期: " 
                    + OriDate.ToShortDateString() + "  原始单号: " + OriBillNo + "\r\n";

                desc = desc + "全单总额: " + StrUtil.ToCurrency(Total) + "   享受折扣率(%): " 
                    + AppUtil.decimalToCurrency(Discount).ToString() + "\r\n";

                if(IsMerged)
                    desc = desc + "登帐日期: " + UpdatedAt.ToString() + " 登帐人: " + UpdatedBy;

                return desc;
            }
        }
    }
}
