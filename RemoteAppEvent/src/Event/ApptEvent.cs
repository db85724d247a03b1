/*
 * Request event for the ApptEvent names below. It carries an ApptDto plus filter values
 * (SearchStr, CustName, CustTelEmail, a StartDate to EndDate range, ColumnId, CustId, LocationId,
 * Status, InvoiceId) and paging values. Every result it builds is an ApptEventResult, and the
 * fault one differs only in _name. The empty sync list leaves every name asynchronous under
 * isAsync.
 */
using Common;
using RemoteDto;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public class ApptEvent : BaseEvent<ApptEvent>
    {
        public static String Merge = "ApptEvent.Merge";
        public static String FindItems = "ApptEvent.FindItems";
        public static String FindItemsByCust = "ApptEvent.FindItemsByCust";
        public static String Search = "ApptEvent.Search";
        public static String FindDto = "ApptEvent.FindDto";
        public static String CheckIn = "ApptEvent.CheckIn";
        public static String Close = "ApptEvent.Close";
        public static String Cancel = "ApptEvent.Cancel";
        public static String Exist = "ApptEvent.Exist";
        public static String Reopen = "ApptEvent.Repopen";
        public static String FindByInvoice = "ApptEvent.FindByInvoice";
        public static String SearchPagesItems = "ApptEvent.SearchPagesItems";

        public bool IgnoreConflict { get; set; }
        public String SearchStr { get; set; }
        public string CustName { get; set; }
        public string CustTelEmail { get; set; }
        public ApptDto Appt { get; set; }
        public string Id { get; set; }
        /// <summary>
        /// Nullable, so a date that is not set stays null through serialization instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string ColumnId { get; set; }
        public string CustId { get; set; }
        public string LocationId { get; set; }
        public ApptStatus? Status { get; set; }
        public string InvoiceId { get; set; }
        /// <summary>
        /// Public fields with defaults of page 1 and 30 per page. Json.NET serializes public fields
        /// as well as properties, so these travel with the event. The parameterless constructor
        /// runs these initializers, so a JSON body that omits them keeps the defaults.
        /// </summary>
        public int PageNum = 1;
        public int PageSize = 30;
        public ApptEvent() : base() { }
        public ApptEvent(string eventName) : base(eventName) { }

        public override IEventResult FaultResult()
        {
            return new RemoteAppEvent.Result.ApptEventResult() { _name = EventResult<RemoteAppEvent.Result.ApptEventResult>.Fault };
        }

        public override IEventResult SuccessResult()
        {
            return new RemoteAppEvent.Result.ApptEventResult();
        }

        public override String[] getSyncEvents()
        {
            return new String[] { };
        }
    }
}
