/*
 * Declares sale record access: listings filtered by optional dates and seller, lookups by id,
 * invoice, order item or product, batch creation, commission calculation, export rows and a
 * client's billable items.
 */
using Dto;
using Dto.ie;
using System;
using System.Collections.Generic;

namespace Service
{
    public interface ISaleRecordService
    {
        
        IList<SaleRecordItem> getSaleItems(DateTime? startDate, DateTime? endDate, string soldById);

        SaleRecordDto getSaleItemById(string id);

        IList <SaleRecordDto> getSaleItemsByInvoiceId(string invoiceId);

        SaleRecordDto getSaleItemByOrderItemId(string orderItemId);

        void createSaleRecord(IList<SaleRecordDto> data, string op);


        decimal CalculateCommission(string resourceId, decimal Fee, double serviceMinutes);


        SaleRecordExport[] getSaleRecordForExport(DateTime? startDate, DateTime? endDate);

        IList<SaleRecordDto> getSaleItemByProductId(string prodId);




        /// <summary>
        /// Returns the billable ids as one string, while getBillableItems returns the records
        /// themselves.
        /// </summary>
        String getBillableItemIds(String clientId);

        IList<SaleRecordDto> getBillableItems(String clientId);
    }
}
