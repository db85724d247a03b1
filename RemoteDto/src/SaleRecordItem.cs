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

        /// <summary>
        /// The customer who bought; a CustNo of 0 or less means the sale has no customer.
        /// </summary>
        public int CustNo { get; set; }
        public string CustFirstName { get; set; }
        public string CustLastName { get; set; }

        /// <summary>
        /// The resource who sold (SoldBy), with its number and name parts.
        /// </summary>
        public int ResourceNo { get; set; }
        public string ReFirstName { get; set; }
        public string ReLastName { get; set; }

        /// <summary>
        /// The invoice the sale is on; an empty InvoiceId means it is not invoiced yet.
        /// </summary>
        public string InvoiceId { get; set; }
        public int InvoiceNo { get; set; }

        /// <summary>
        /// When the sale was recorded: the row's Timestamp, which holds the record's creation
        /// time. Not serialized.
        /// </summary>
        [JsonIgnore]
        public DateTime CreatedAt
        {
            get { return Timestamp; }
        }
    }
}
