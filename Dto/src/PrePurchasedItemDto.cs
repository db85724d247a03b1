/*
 * A prepaid item held in store for a client. It counts as consumed once SaleRecordId is set, and
 * both IsConsumed and Status derive from that one field.
 */
using Common;
using Common.Util;
using FileHelpers;
using System;
using AppResource;

namespace Dto {
    [Serializable]
    public class PrePurchasedItemDto :TrackableDto{

        public string ClientId { get; set; }

        public string Name { get; set; }

        public decimal ItemValue { get; set; }

        public int ConvertedPoints { get; set; }

        public string RefId { get; set; }

        public String SaleRecordId { get; set; }

        public String SourceInvoiceId { get; set; }

        public String InvoiceId { get; set; }

        public string Taxs { get; set; }

        public Int32 LineNum { get; set; }

        /// <summary>
        /// The name followed by ItemValue formatted by StrUtil.ToCurrency.
        /// </summary>
        public string  NameAndPrice {
            get
            {
                return Name + " " + StrUtil.ToCurrency(ItemValue);
            }
        }

        /// <summary>
        /// Treats an empty SaleRecordId the same as null, so either value means not consumed.
        /// </summary>
        public bool IsConsumed() {
            return !string.IsNullOrEmpty(SaleRecordId);
        }

        public string Status {
            get {
                if(!string.IsNullOrEmpty(SaleRecordId))
                    return SchedulerResource.C_Consumed;
                return "";
            }
        }

        /// <summary>
        /// Uses the same exact match over comma-separated ids as MyProductDto.HasTax; a null or
        /// empty Taxs returns false.
        /// </summary>
        public bool HasTax(string id) {
            if(!string.IsNullOrEmpty(this.Taxs)) {
                foreach(string t in this.Taxs.Split(',')) {
                    if(t.Equals(id))
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Prefixes Name with the bracketed in-store resource label.
        /// </summary>
        public string Label {
            get {
                return ("[" + SchedulerResource.C_InStore + "]" + Name);
            }
        }
    }
}
