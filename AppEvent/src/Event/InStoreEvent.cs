/*
 * Carries requests on in-store items and a customer's credit and points. These fetch, delete,
 * batch-add and update PrePurchasedItemDto records, and read balances and transactions by customer
 * or transaction id. Paging, an Amount and a Msg are also carried. The factories wrap
 * EventResult<InStoreEventResult>'s Fault or Result member in a new InStoreEventResult.
 * getSyncEvents reports the three names that add, update or delete items.
 */
using System;
using System.Collections.Generic;
using AppEvent.Result;
using Dto;


namespace AppEvent.Event
{
    [Serializable]
    public class InStoreEvent : BaseEvent<InStoreEvent>
    {
        public static String GetInStoreItemById = "InStoreEvent.GetInStoreItemById";
        public static String DeleteInStoreItemById = "InStoreEvent.DeleteInStoreItemById";
        public static String FindAllInStoreItemsByClientId = "InStoreEvent.FindAllInStoreItemsByClientId";
        public static String FindConsumableInStoreItemsByClientId = "InStoreEvent.FindConsumableInStoreItemsByClientId";
        public static String AddBatchInStoreItems = "InStoreEvent.AddBatchInStoreItems";
        public static String UpdateInStoreItem = "InStoreEvent.UpdateInStoreItem";
        public static String GetCreditByCustId = "InStoreEvent.GetCreditByClientId";
        public static String GetInStoreTransactionById = "InStoreEvent.GetInStoreTransactionById";
        public static String GetInstoreCreditTransByCustId = "InStoreEvent.GetInstoreCreditTransByCustId";
        public static String GetPointsByCustId = "InStoreEvent.GetPointsByCustId";
        public static String GetPointsTransByCustId = "InStoreEvent.GetPointsTransByCustId";
        public static String UpdatePointsByCustId = "InStoreEvent.UpdatePointsByCustId";



        public string ItemId;
        public string ClientId;
        public string VenderId;
        /// <summary>
        /// Items carries a list for AddBatchInStoreItems, while Item carries one record.
        /// </summary>
        public IList<PrePurchasedItemDto> Items;
        public PrePurchasedItemDto Item;
        public string CustId;
        public string TransactionId;

        /// <summary>
        /// pageNo and pageLength are ints defaulting to 0; nothing in this class checks their
        /// range.
        /// </summary>
        public int pageNo;
        public int pageLength;
        /// <summary>
        /// A decimal rather than a double, so the value keeps exact base-10 digits, and it defaults
        /// to 0 when unset.
        /// </summary>
        public decimal Amount;
        public string Msg;
        public InStoreEvent()
        {
        }

        public InStoreEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new InStoreEventResult(EventResult<InStoreEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new InStoreEventResult(EventResult<InStoreEventResult>.Result);
        }

        /// <summary>
        /// Reports the add, update and delete names; the get, find and points names are left out.
        /// </summary>
        public override string[] getSyncEvents()
        {
            return new[]
            {
                AddBatchInStoreItems
                , UpdateInStoreItem
                , DeleteInStoreItemById
            };
        }
    }
}
