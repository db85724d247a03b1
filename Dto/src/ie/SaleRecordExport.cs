/*
 * CSV row for sale record import and export with FileHelpers. Fields map to columns in declaration
 * order, the first line is skipped as a header on read, and RecordNo is nullable so its column may
 * be empty.
 */
using System;
using FileHelpers;
using Dto;

namespace Dto.ie {
  [Serializable]
  [IgnoreFirst(1)]
  [DelimitedRecord(",")]
  public class SaleRecordExport {

        public int? RecordNo;

        [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
        public String  ProductName;

        [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.AllowForBoth)]
        public String Remark;

        /// <summary>
        /// Always quoted and, like Remark, allowed to span lines; ProductName and SoldBy must stay
        /// on one line.
        /// </summary>
        [FieldQuoted('"', QuoteMode.AlwaysQuoted, MultilineMode.AllowForBoth)]
        public String  ProductInfo;

        public decimal  UnitPrice;

        public int  Qty;

        public decimal  UnitCost;

        public String  TS;

        [FieldQuoted('"', QuoteMode.OptionalForBoth, MultilineMode.NotAllow)]
        public String SoldBy;

        public decimal  Commission;

        public String  OrderId;

        public String Location;
    }
}
