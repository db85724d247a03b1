/*
 * Carries customer-referrer requests. These list or fetch referrers, merge or delete one, and add,
 * remove or list the customers tied to a RefId. The factories wrap
 * EventResult<CustRefEventResult>'s Fault or Result member in a new CustRefEventResult.
 * getSyncEvents reports none of the names.
 */
using System;
using AppEvent.Result;
using Dto;

namespace AppEvent.Event
{
    [Serializable]
    public class CustRefEvent : BaseEvent<CustRefEvent>
    {
        public static String GetAll = "CustRefEvent.GetAll";
        public static String GetItemById = "CustRefEvent.GetItemById";

        public static String FindRefByCustId = "CustRefEvent.FindRefByCustId";
        public static String GetRefListByVenderId = "CustRefEvent.GetRefListByVenderId";
        public static String DeleteRefById = "CustRefEvent.DeleteRefById";
        public static String MergeRefItem = "CustRefEvent.MergeRefItem";
        public static String GetReferedCustsByRefId = "CustRefEvent.GetReferedCustsByRefId";
        public static String GetReferedCustObjectsByRefId = "CustRefEvent.GetReferedCustObjectsByRefId";

        /// <summary>
        /// Declared as lowercase string, which is the same type as the String used for the other
        /// names.
        /// </summary>
        public static string AddCustToRef = "CustRefEvent.AddCustToRef";
        public static string RemoveCustFromRef = "CustRefEvent.RemoveCustFromRef";

        public string CustId;
        public string VenderId;
        public string ItemId;
        /// <summary>
        /// Item carries the full CustRefDto for MergeRefItem, while ItemId and RefId carry single
        /// ids.
        /// </summary>
        public CustRefDto Item;
        public string RefId;
        /// <summary>
        /// An int that defaults to 0 when a sender leaves it unset.
        /// </summary>
        public int GetSample;

        public CustRefEvent()
        {
        }

        public CustRefEvent(string eventName) : base(eventName)
        {
        }

        public override IEventResult FaultResult()
        {
            return new CustRefEventResult(EventResult<CustRefEventResult>.Fault);
        }

        public override IEventResult SuccessResult()
        {
            return new CustRefEventResult(EventResult<CustRefEventResult>.Result);
        }

        public override string[] getSyncEvents()
        {
            return new string[0];
        }
    }
}
