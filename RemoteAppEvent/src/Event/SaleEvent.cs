/*
 * Carries sale-record queries: searches, paged search, export, lookups by id, order id and order
 * ids, and billable items by client. The inputs include a not-billed flag and a nullable date
 * range. There are resource, vender, client, customer, order and sale-record ids and a page of
 * SaleRecordItem. getSyncEvents lists none of its names.
 */
using RemoteAppEvent.Result;
using RemoteDto;
using System;
using System.Collections.Generic;

namespace RemoteAppEvent.Event
{
    [Serializable]
    //Sale_Record copy
    public class SaleEvent : BaseEvent<SaleEvent>
    {
        public static string SearchDto = "SaleEvent.SearchDto";
        public static string SearchPagesItems = "SaleEvent.SearchPagesItems";

        public static string GetSaleRecordForExport = "SaleEvent.GetSaleRecordForExport";

        /// <summary>
        /// NotBilled defaults to false, so leaving it unset is the same as setting it to false.
        /// </summary>
        public bool NotBilled { get; set; }

        public PagedItemListModel<SaleRecordItem> Page { get; set; }

        /// <summary>
        /// DateTime? is the same type as the System.Nullable&lt;DateTime&gt; used in InvoiceEvent,
        /// so an unset date is null.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }

        public string ResourceId { get; set; }

        public string VenderId { get; set; }
        public static string FindBillableItemByClientId = "SaleEvent.FindBillableItemByClientId";
        public SaleEvent(string eventName) : base(eventName)
        {

        }

        public SaleEvent() : base()
        {

        }

        public string ClientId { get; set; }
        public static string FindByOrderId = "SaleEvent.FindByOrderId";

        public string OrderId { get; set; }
        public string SaleRecordId { get; set; }

        public static string FindById = "SaleEvent.FindById";

        public static string GetSaleItemsByOrderIds = "SaleEvent.GetSaleItemsByOrderIds";

        /// <summary>
        /// OrderIds is a concrete List&lt;string&gt;, while InvoiceEvent declares its OrderIds as
        /// IList&lt;string&gt;.
        /// </summary>
        public List<string> OrderIds { get; set; }

        public string CustId { get; set; }

        public override IEventResult FaultResult()
        {
            // Only _name is set, to SaleEventResult.Fault, which separates it from the bare
            // success result.
            return new SaleEventResult() { _name = SaleEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new SaleEventResult();
        }

        public override string[] getSyncEvents()
        {
            //possibly no need local save
            return new string[] { };
        }
    }
}
