/*
 * Defines a rule that turns one sold product or service into an in-store balance of money, points
 * or prepaid service items. The rule has an optional date range, and the related product and
 * service objects are attached for display.
 */
using System;
using Common;
using AppResource;

namespace Dto {
    [Serializable]
    public class ItemConvertorDto : TrackableDto {

        public String ProdId { get; set; }

        public decimal Convt { get; set; }

        public String Formula { get; set; }

        public InStoreType ConvertType  { get; set; }

        public ItemConvertAction Action  { get; set; }

        public String Ref { get; set; }

        public DateTime?  StartDate { get; set; }

        public DateTime?  EndDate { get; set; }

        public MyProductDto Product { get; set; }

        public ServiceDto Service { get; set; }

        public MyProductDto DestProduct { get; set; }

        public ServiceDto DestService { get; set; }

        public string Msg { get; set; }

        /// <summary>
        /// Builds the text in order: the conversion kind, the source item in brackets, the Convt
        /// amount, then the target. For SERVICE the target is the destination product or service;
        /// for MONEY or POINT it is a fixed unit label. A fixed trigger line always comes last.
        /// When both Product and Service are set, both descriptions are joined inside the brackets.
        /// A ConvertType other than these three adds neither the kind text nor a target label.
        /// </summary>
        public string Display {
            get {
                var type = "转换方式： ";
                if(ConvertType == InStoreType.SERVICE)
                    type = type + "店内预存服务\r\n 1 项 [";
                if(ConvertType == InStoreType.MONEY)
                    type = type + "店内预存金额\r\n 1 项 [";
                if(ConvertType == InStoreType.POINT)
                    type = type + "店内积分\r\n 1 项 [";

                if(Product != null)
                    type = type + Product.NameCodePrice;
                if(Service != null)
                    type = type + Service.NameCodePrice;
                type = type + "]";

                type = type + " 转换为-> " + Convt.ToString();

                if(ConvertType == InStoreType.SERVICE) {
                    type = type + " 项[";
                    if(DestProduct != null)
                        type = type + DestProduct.NameCodePrice;
                    if(DestService != null)
                        type = type + DestService.NameCodePrice;
                    type = type + "]";
                }
                if(ConvertType == InStoreType.MONEY)
                    type = type + "[金额]";
                if(ConvertType == InStoreType.POINT)
                    type = type + "点[店内积分]";

                type = type + "\r\n触发条件: 生成发票/收据时";

                return type;
            }
        }
    }
}
