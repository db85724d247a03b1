/*
 * Carries a product request: merging a MyProductDto, finding products that are active, inactive or
 * all, products together with services, a product by id or by category, and deleting by id.
 * Results come back as ProductEventResult, and getSyncEvents returns an empty array.
 */
using System;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class ProductEvent : BaseEvent<ProductEvent>
    {
        public static String Merge = "ProductEvent.Merge";
        public static String FindActive = "ProductEvent.FindActive";
        public static String FindInactive = "ProductEvent.FindInactive";
        public static String FindAll = "ProductEvent.FindAll";
        public static String FindProdAndService = "ProductEvent.FindProdAndService";
        public static String FindById = "ProductEvent.FindById";
        public static String DeleteById = "ProductEvent.DeleteById";
        public static String FindByCatId = "ProductEvent.FindByCatId";

        /// <summary>
        /// Unlike the id fields, product carries a whole MyProductDto, which is null until set.
        /// </summary>
        public MyProductDto product;
        public string VenderId;
        public string ProductId;
        public string CatId;

        public ProductEvent()
        {
        }

        public ProductEvent(String eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new ProductEventResult(ProductEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new ProductEventResult(ProductEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            // new string[0] gives the same empty array as the new string[] { } used in the other
            // events.
            return new string[0];
        }
    }
}
