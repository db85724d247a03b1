/*
 * Handles product events through the product service, then fills stock on whatever products the
 * branch returned through the inventory service. Merge adds or updates a product depending on
 * whether its id is already stored; the find events fill Products or Product; delete removes by
 * id. The name checks are separate ifs, and all of them run before the stock step.
 */
using System;
using AppEvent.Event;
using AppEventHandler.Base;
using AppEvent.Result;
using Dto;
using Service;
using AppEventHandler.Util;
using Common;
using AppResource;

namespace AppEventHandler.Handler
{
    public class ProductEventHandler : IGenericEventHandler<IGenericEvent>
    {

        public IMyProductService myProductService { get; set; }
        public InventoryService inventoryService { get; set; }


        public EventResult execute(IGenericEvent Event)
        {
            // Expects a ProductEvent; otherwise e is null and a matching branch throws.
            ProductEvent e = Event as ProductEvent;
            ProductEventResult result = new ProductEventResult(EventResult.Result);

            if (Event.getName().Equals(ProductEvent.Merge))
            {
                // An existing product with the same Id is updated, otherwise the product is added;
                // both calls pass Op.
                MyProductDto p = myProductService.findById(e.product.Id);
                if (p != null)
                    myProductService.updateProduct(e.product, e.Op);
                else
                    myProductService.addNewProduct(e.product, e.Op);
            }

            //---查找所有活动中的服务--//
            if (Event.getName().Equals(ProductEvent.FindActive))
            {
                result.Products = myProductService.findAllActive();
            }

            // The products to offer beside the services; the services come by their own event.
            if (Event.getName().Equals(ProductEvent.FindProdAndService))
            {
                result.Products = myProductService.findAllActive();
            }

            //---依id查找--//
            if (Event.getName().Equals(ProductEvent.FindById))
            {
                result.Product = myProductService.findById(e.ProductId);
            }

            if (Event.getName().Equals(ProductEvent.FindAll))
            {
                result.Products = myProductService.findAll();
            }

            //---查找所有停用的服务--//
            if (Event.getName().Equals(ProductEvent.FindInactive))
            {
                result.Products = myProductService.findAllInactive();
            }
            //----依服务id删除服务--//
            if (Event.getName().Equals(ProductEvent.DeleteById))
            {
                myProductService.deleteById(e.ProductId, e.Op);
            }
            if (Event.getName().Equals(ProductEvent.FindByCatId))
            {
                result.Products = myProductService.findAllProdsByCat(e.CatId);
            }

            // The products' stock comes from the posted stock slips.
            inventoryService.FillStock(result.Products);
            // FillStock on the list above runs for every event, even those that set no Products.
            // The single product is wrapped in a one-element array so the same method fills it,
            // and this runs only when FindById found a product.
            if (result.Product != null)
            {
                inventoryService.FillStock(new[] { result.Product });
            }
            return result;
            
        }


    }
}
