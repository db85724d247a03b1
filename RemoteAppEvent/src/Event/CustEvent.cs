/*
 * Request event for the CustEvent names below. They range from single finds by id, record or file
 * number, or ApptId, to Create, Update, Delete, Count and paged search. It carries a ClientDto,
 * lookup keys, a PageCriteria and a PagedItemListModel of strings. It builds CustEventResult
 * objects, with the fault one marked only by _name, and treats every name as async.
 */
using Common;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class CustEvent : BaseEvent<CustEvent>
    {
        public static String Find = "CustEvent.Find";
        public static String FindByRecordOrFileNo = "CustEvent.FindByRecordOrFileNo";
        public static String FindCusts = "CustEvent.FindCusts";
        public static String FindAll = "CustEvent.FindAll";
        public static String Update = "CustEvent.Update";
        public static String Delete = "CustEvent.Delete";
        public static String Create = "CustEvent.Create";
        public static String Count = "CustEvent.Count";
        public static String FindInfo = "CustEvent.FindInfo";
        public static String FindById = "CustEvent.FindById";
        public static String FindByApptId = "CustEvent.FindByApptId";
        public static String SearchPagesItems = "CustEvent.SearchPagesItems";


        public string FileNo { get; set; }
        public string RecordNo { get; set; }
        public PageCriteria criteria { get; set; }
        public string CustId { get; set; }
        /// <summary>
        /// A public field that defaults to ClientStatus.Active, so an event that never sets it
        /// still carries Active. Json.NET serializes public fields too, and a body that omits this
        /// one keeps the default.
        /// </summary>
        public ClientStatus CustStatus = ClientStatus.Active;
        public string CustName { get; set; }
        public string Tel { get; set; }
        public ClientDto Cust { get; set; }
        public string VenderId { get; set; }
        public string ApptId { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value arrives as DateTime.MinValue.
        /// </summary>
        public DateTime dateStart { get; set; }
        public DateTime dateEnd { get; set; }
        public PagedItemListModel<String> Page { get; set; }
        public CustEvent() : base() { }
        public CustEvent(string eventName) : base(eventName) { }

        public override IEventResult FaultResult()
        {
            return new RemoteAppEvent.Result.CustEventResult() { _name = EventResult<RemoteAppEvent.Result.CustEventResult>.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new RemoteAppEvent.Result.CustEventResult();
        }

        public override String[] getSyncEvents()
        {
            return new String[] { };
        }
    }
}
