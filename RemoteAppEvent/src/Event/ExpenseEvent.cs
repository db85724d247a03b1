/*
 * Carries an expense request: the event name passed to the constructor (four names are defined
 * here), plus optional properties for a vendor id, a nullable date range, an item id, an expense
 * DTO and receipt metadata with its raw bytes. FaultResult and SuccessResult each return a new
 * ExpenseEventResult, and only the fault one has its name set, to Fault.
 */
using System;
using RemoteAppEvent.Result;
using RemoteDto;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class ExpenseEvent : BaseEvent<ExpenseEvent>
    {
        public static String FindItems = "ExpenseEvent.FindItems";
        public static String FindById = "ExpenseEvent.FindById";
        public static String DeleteById = "ExpenseEvent.DeleteById";
        public static String Merge = "ExpenseEvent.Merge";

        public string VenderId { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string ItemId { get; set; }
        public ExpenseDto Item { get; set; }
        public MyFileDto Receipt { get; set; }
        public byte[] ReceiptBody { get; set; }


        public ExpenseEvent(String eventName) : base(eventName)
        {
        }
        public ExpenseEvent()
        {
        }
        public override IEventResult FaultResult()
        {
            return new ExpenseEventResult() { _name = ExpenseEventResult.Fault };
        }
        public override IEventResult SuccessResult()
        {
            return new ExpenseEventResult();
        }
        /// <summary>
        /// Only the two lookup names are listed; DeleteById and Merge are left out.
        /// </summary>
        public override String[] getSyncEvents()
        {
            return new String[] { ExpenseEvent.FindItems, ExpenseEvent.FindById };
        }
    }
}
