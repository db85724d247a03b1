using System.Collections.Generic;
using AppEventHandler.Base;
using AppEvent.Event;
using AppEvent.Result;
using Dto;
using Service;

namespace AppEventHandler.Handler
{
    /// <summary>
    /// Sale records: the sale list, a customer's billable records, and the records written for
    /// appointments (orders).
    /// </summary>
    public class SaleEventHandler : IGenericEventHandler<IGenericEvent>
    {
        public ISaleRecordService saleRecordService { get; set; }

        public EventResult execute(IGenericEvent Event)
        {
            SaleEvent e = Event as SaleEvent;
            SaleEventResult result = new SaleEventResult(EventResult.Result);

            // ResourceId narrows the list to one seller.
            if (Event.getName().Equals(SaleEvent.Search))
            {
                result.SaleItems = saleRecordService.getSaleItems(e.StartDate, e.EndDate, e.ResourceId);
            }

            // The sale records of the period as the shell's export writes them.
            if (Event.getName().Equals(SaleEvent.GetSaleRecordForExport))
            {
                result.Records = saleRecordService.getSaleRecordForExport(e.StartDate, e.EndDate);
            }

            if (Event.getName().Equals(SaleEvent.FindBillableItemByClientId))
            {
                result.SaleRecords = saleRecordService.getBillableItems(e.ClientId);
            }

            if (Event.getName().Equals(SaleEvent.FindByOrderId))
            {
                result.SaleRecord = saleRecordService.getSaleItemByOrderItemId(e.OrderId);
            }

            // Orders with no sale record yet are left out.
            if (Event.getName().Equals(SaleEvent.GetSaleItemsByOrderIds))
            {
                result.SaleRecords = new List<SaleRecordDto>();
                foreach (string orderId in e.OrderIds)
                {
                    SaleRecordDto sr = saleRecordService.getSaleItemByOrderItemId(orderId);
                    if (sr != null)
                    {
                        result.SaleRecords.Add(sr);
                    }
                }
            }

            return result;
        }
    }
}
