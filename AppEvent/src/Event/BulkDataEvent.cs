/*
 * Event carrying an optional StartDate and EndDate range; its fault and success results are
 * BulkDataEventResult instances named with EventResult's Fault or Result string, so their Success
 * flag matches the outcome.
 */
using System;
using AppEvent.Result;

namespace AppEvent.Event {

    [Serializable]
    public class BulkDataEvent : BaseEvent {
        public static String ColumnsAndAppts = "BulkDataEvent.ColumnsAndAppts";



        public BulkDataEvent(String eventName) : base(eventName) { }

        public override EventResult FaultResult() {
            return new BulkDataEventResult(EventResult.Fault);
        }

        public override EventResult SuccessResult() {
            return new BulkDataEventResult(EventResult.Result);
        }

        // 起始日期
        public DateTime? StartDate { get; set; }
        // 结束日期
        public DateTime? EndDate { get; set; }
    }
}
