/*
 * The list form of a conversion rule. It keeps the product and service references, names the
 * factor Convert rather than Convt, and uses non-nullable dates, so an unset date reads as
 * DateTime.MinValue.
 */
using System;
using Common;

namespace Dto {
    [Serializable]
    public class ItemConvertorListItem : TrackableDto {
        public string ProdId { get; set; }

        public decimal Convert { get; set; }

        public string Formula { get; set; }

        public InStoreType ConvertType { get; set; }

        public string Ref { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EndDate { get; set; }

        public MyProductDto Product { get; set; }

        public ServiceDto Service { get; set; }

        public MyProductDto DestProduct { get; set; }

        public ServiceDto DestService { get; set; }
    }
}
