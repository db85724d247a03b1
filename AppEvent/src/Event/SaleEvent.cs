/*
 * Carries a sale-record request: searching, exporting, finding billable items or their ids for a
 * client, and reading by order id, by record id or by a list of order ids. Results come back as
 * SaleEventResult, and getSyncEvents returns an empty list.
 */
using System;
using System.Collections.Generic;
using AppEvent.Result;

namespace AppEvent.Event
{
    [Serializable]
    public class SaleEvent : BaseEvent<SaleEvent>
    {
        public static String Search = "SaleEvent.Search";
        public static String SearchDto = "SaleEvent.SearchDto";
        public static String GetSaleRecordForExport = "SaleEvent.GetSaleRecordForExport";
        public static String FindBillableItemByClientId = "SaleEvent.FindBillableItemByClientId";
        public static String FindBillableItemIdsByClientId = "SaleEvent.FindBillableItemIdsByClientId";
        public static String FindByOrderId = "SaleEvent.FindByOrderId";
        public static String FindById = "SaleEvent.FindById";
        public static String GetSaleItemsByOrderIds = "SaleEvent.GetSaleItemsByOrderIds";

        /// <summary>
        /// These are nullable fields, so a search can leave either date null instead of MinValue.
        /// </summary>
        public DateTime? StartDate;
        public DateTime? EndDate;
        public string OrderId { get; set; }
        public string ResourceId;
        public string VenderId;
        public string ClientId;
        /// <summary>
        /// OrderIds is a list of ids sitting beside the single OrderId, and it stays null until
        /// set.
        /// </summary>
        public List<string> OrderIds { get; set; }
        public string SaleRecordId;

        public SaleEvent()
        {
        }

        public SaleEvent(String eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new SaleEventResult(SaleEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new SaleEventResult(SaleEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[] { };
        }
    }
}
