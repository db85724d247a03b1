/*
 * Carries a product-category request: reading a category, the roots or the children, adding,
 * updating, removing, locking, unlocking or moving categories, and moving products between
 * categories. Every input is a plain string. Results come back as ProdCatEventResult, and
 * getSyncEvents returns an empty list, so none of these operations belongs to that group.
 */
using System;
using AppEvent.Result;

namespace AppEvent.Event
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

        public string CatId;
        /// <summary>
        /// DestCatId and SourceCatId sit beside CatId, so one event can name several categories at
        /// once.
        /// </summary>
        public string DestCatId;
        public string SourceCatId;
        /// <summary>
        /// ProdIds is a single string rather than a list, so several product ids must be packed
        /// into it in whatever form the handler reads.
        /// </summary>
        public string ProdIds;
        public string Name;
        public string Code;
        public string ParentId;

        public ProdCatEvent()
        {
        }

        public ProdCatEvent(String eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new ProdCatEventResult(ProdCatEventResult.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new ProdCatEventResult(ProdCatEventResult.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[] { };
        }
    }
}
