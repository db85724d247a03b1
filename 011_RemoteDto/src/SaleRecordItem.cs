using Newtonsoft.Json;
using System;

namespace RemoteDto
{
    /// <summary>
    /// Flat sale row for lists, carrying seller and vender names beside their ids and a single
    /// Timestamp.
    /// </summary>
    [Serializable]
    public class SaleRecordItem : IdentifiableDto
    {
        public int RecordNo { get; set; }
        public string ProductName { get; set; }
        public string ProductInfo { get; set; }
        public string OrderId { get; set; }

        public decimal UnitPrice { get; set; }
        public decimal UnitCost { get; set; }
        public int Qty { get; set; }
        public string SoldBy { get; set; }
        public string SoldByName { get; set; }

        public decimal Commission { get; set; }
        public DateTime Timestamp { get; set; }

        public string VenderId { get; set; }
        public string VenderName { get; set; }
    }
}
