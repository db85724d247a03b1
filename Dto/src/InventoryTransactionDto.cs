/*
 * One inventory receipt or return bill with its line items. Total is a stored value that
 * UpdateTotal refreshes from the items' subtotals and a bill-level percentage discount.
 */
using System;
using System.Collections.Generic;
using Common.Util;

namespace Dto {
    [Serializable]
    public class InventoryTransactionDto : TrackableDto {

        public string Provider { get; set; }

        public string Warehouse { get; set; }

        public decimal Discount { get; set; }

        public string OriBillNo { get; set; }

        public DateTime OriDate { get; set; }

        public int RecordNo { get; set; }

        public bool IsReceive { get; set; }

        public bool IsMerged { get; set; }

        public bool IsVoid { get; set; }

        public string Remark { get; set; }

        public decimal Total { get; set; }

        public IList<InventoryTransactionItemDto> Items { get; set; }

        public void UpdateTotal() {
            decimal total = 0;
            if(Items != null) {
                foreach(InventoryTransactionItemDto item in Items)
                    total += item.SubTotal;
            }
            // Discount is a percentage, so items summing to 200 with Discount 10 give 200 * 0.9 =
            // 180 before AppUtil.decimalToCurrency. A null Items list gives a total of 0.
            Total = AppUtil.decimalToCurrency(total * (1 - Discount / 100));
        }
    }
}
