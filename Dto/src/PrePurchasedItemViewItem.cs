/*
 * A list view of a prepaid item. It adds invoice numbers, the referenced service text, the
 * consumption time and vendor details to the fields of PrePurchasedItemDto.
 */
using Common;
using Common.Util;
using FileHelpers;
using System;
using AppResource;

namespace Dto {
    [Serializable]
    public class PrePurchasedItemViewItem : TrackableDto {
        public string ClientId { get; set; }

        public string Name { get; set; }

        public decimal ItemValue { get; set; }

        public int ConvertedPoints { get; set; }

        public string RefId { get; set; }

        public string RefServiceInfo { get; set; }

        public string Taxs { get; set; }

        public int SourceInvoiceNo { get; set; }

        public String SourceInvoiceId { get; set; }

        public String SaleRecordId { get; set; }

        public String InvoiceId { get; set; }

        public int InvoiceNo { get; set; }

        public DateTime? ConsumedAt { get; set; }

        public string VenderId { get; set; }

        public string VenderName { get; set; }

        /// <summary>
        /// Shows the consumed label when SaleRecordId is set and an empty string otherwise;
        /// ConsumedAt is not consulted.
        /// </summary>
        public string Status {
            get {
                if(!string.IsNullOrEmpty(SaleRecordId))
                    return SchedulerResource.C_Consumed;
                return "";
            }
        }
    }
}
