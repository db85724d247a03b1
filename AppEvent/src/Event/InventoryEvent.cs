/*
 * Carries inventory-transaction requests through one InventoryTransactionDto and an itemId. The
 * factories wrap EventResult<InventoryEventResult>'s Fault or Result member in a new
 * InventoryEventResult. getSyncEvents reports five of the eight names.
 */
using AppEvent.Result;
using Dto;
using System;


namespace AppEvent.Event
{
    [Serializable]
    public class InventoryEvent : BaseEvent<InventoryEvent>
    {
        public static String CreateOrUpdateTransaction = "InventoryEvent.CreateOrUpdateTransaction";
        public static String CreateTransaction = "InventoryEvent.CreateTransaction";
        public static String UpdateTransaction = "InventoryEvent.UpdateTransaction";
        public static String FindTransactionById = "InventoryEvent.FindTransactionById";
        public static String VoidTransaction = "InventoryEvent.VoidTransaction";

        public static String MergeInTransaction = "InventoryEvent.MergeInTransaction";
        public static String FindAllTransaction = "InventoryEvent.FindAllTransaction";
        public static String FindProvidersAndWarehouses = "InventoryEvent.FindProvidersAndWarehouses";


        /// <summary>
        /// dto carries the transaction for the create, update, void and merge names; itemId is a
        /// separate id string.
        /// </summary>
        public InventoryTransactionDto dto;
        public string itemId;


        public InventoryEvent()
        {
        }

        public InventoryEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new InventoryEventResult(EventResult<InventoryEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new InventoryEventResult(EventResult<InventoryEventResult>.Result);
        }

        /// <summary>
        /// Reports five names; FindTransactionById, FindAllTransaction and
        /// FindProvidersAndWarehouses are left out.
        /// </summary>
        public override string[] getSyncEvents()
        {
            return new[]
            {
                CreateOrUpdateTransaction
                , CreateTransaction
                , UpdateTransaction
                , VoidTransaction
                , MergeInTransaction
            };
        }
    }
}
