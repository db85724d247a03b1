/*
 * Carries a product-category request: the event name given to the constructor (twelve names are
 * defined here) and public fields for a category id, source and destination categories, product
 * ids in a single string, and a name, code and parent id. FaultResult and SuccessResult each
 * return a new ProdCatEventResult, and only the fault one is marked with the Fault name.
 */
using System;
using RemoteAppEvent.Result;
using RemoteDto;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class ProdCatEvent : BaseEvent<ProdCatEvent>
    {
        public static String GetCatById = "ProdCatEvent.GetCatById";
        public static String GetServiceRootCat = "ProdCatEvent.GetServiceRootCat";
        public static String GetProdRootCat = "ProdCatEvent.GetProdRootCat";

        public static String RemoveCatById = "ProdCatEvent.RemoveCatById";
        public static String LockCatById = "ProdCatEvent.LockCatById";
        public static String UnLockCatById = "ProdCatEvent.UnLockCatById";
        public static String MoveCatById = "ProdCatEvent.MoveCatById";
        public static String MoveProdsToCat = "ProdCatEvent.MoveProdsToCat";
        public static String UpdateCat = "ProdCatEvent.UpdateCat";
        public static String AddCat = "ProdCatEvent.AddCat";
        public static String GetAllCats = "ProdCatEvent.GetAllCats";
        public static String GetChildCats = "ProdCatEvent.GetChildCats";

        public String CatId;
        public String DestCatId;
        public String SourceCatId;
        /// <summary>
        /// Several product ids share this one string, and nothing in this class splits or parses
        /// it.
        /// </summary>
        public String ProdIds;
        public String Name;
        public String Code;
        public String ParentId;

        public ProdCatEvent(String eventName) : base(eventName)
        {
        }

        public ProdCatEvent()
        {
        }

        public override IEventResult FaultResult()
        {
            return new ProdCatEventResult() { _name = ProdCatEventResult.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new ProdCatEventResult();
        }

        /// <summary>
        /// Returns an empty array, so unlike ExpenseEvent no name is listed, not even the lookup
        /// ones.
        /// </summary>
        public override String[] getSyncEvents()
        {
            return new string[] { };
        }
    }
}
