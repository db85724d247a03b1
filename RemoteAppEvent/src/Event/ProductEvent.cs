/*
 * Carries product operations: merge, find active, inactive, all, product and service, by id and by
 * category, and delete. The inputs are a MyProductDto and vender, product and category ids.
 * getSyncEvents lists none of its names.
 */
using RemoteAppEvent.Result;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class ProductEvent : BaseEvent<ProductEvent>
    {
        public static string Merge = "ProductEvent.Merge";
        public static string FindActive = "ProductEvent.FindActive";
        public static string FindInactive = "ProductEvent.FindInactive";
        public static string FindAll = "ProductEvent.FindAll";
        public static string FindProdAndService = "ProductEvent.FindProdAndService";
        public static string FindById = "ProductEvent.FindById";
        public static string DeleteById = "ProductEvent.DeleteById";
        public static string FindByCatId = "ProductEvent.FindByCatId";

        /// <summary>
        /// product is a public field, not a property like the ids below it, so code that looks only
        /// at properties won't see it.
        /// </summary>
        public MyProductDto product;
        public string VenderId { get; set; }

        public string ProductId { get; set; }
        public string CatId { get; set; }

        public ProductEvent(string eventName) : base(eventName)
        {

        }

        public ProductEvent() : base()
        {
        }

        public override IEventResult FaultResult()
        {
            // Only _name is set, to ProductEventResult.Fault, which separates it from the bare
            // success result.
            return new ProductEventResult() { _name = ProductEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new ProductEventResult();
        }

        public override string[] getSyncEvents()
        {
            //possibly no need local save
            return new string[] 
            { };
        }
    }
}
