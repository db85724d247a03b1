/*
 * Base result type: a result is itself an event named Result or Fault, Success is derived from
 * that name, and JSON parsing rebuilds the result as its runtime subclass.
 */
using System;
using Newtonsoft.Json;

namespace AppEvent.Event {

    [Serializable]
    public class EventResult : BaseEvent, IEventResult {
        public static String Result = "ResultEvent.Result";
        public static String Fault = "ResultEvent.Fault";
        public string Msg { get; set; }


        public bool Success {
            get {
                // Any name other than Result, including Fault, reads as failure.
                return Result.Equals(getName());
            }
        }

        public bool AccessDenied = false;

        public EventResult(String eventName) : base(eventName) { }

        public override EventResult FaultResult() {
            return new EventResult(Fault);
        }

        public override EventResult SuccessResult() {
            return new EventResult(Result);
        }

        IEventResult IEventResult.FromJson(String json) {
            // Builds a new object of GetType() rather than filling this one; dates are read as ISO
            // with unspecified kind.
            return (IEventResult)JsonConvert.DeserializeObject(json, GetType(), new JsonSerializerSettings() {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified,
            });
        }
    }

}
