/*
 * Base for the result types here. A result counts as successful only while its _name equals the
 * Result marker, and any other name, including Fault, makes Success false. It also carries Msg, an
 * ErrCode and an AccessDenied flag. FromJson rebuilds the concrete R from JSON.
 */
using Newtonsoft.Json;
using System;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public abstract class EventResult<R> : IEventResult where R : IEventResult
    {
        public static String Result = "ResultEvent.Result";
        public static String Fault = "ResultEvent.Fault";
        public static String INVALID_ACCESS = "invalid_access";
        public String Msg {get; set;}
        public String _name = Result;
        public bool AccessDenied;
        /// <summary>
        /// Computed from _name on each read rather than stored. For example, a result built by
        /// FaultResult has _name "ResultEvent.Fault", so Success is false.
        /// </summary>
        public bool Success
        {
            get
            {
                return Result.Equals(this.getName());
            }
        }

        public ErrCode ErrorCode { get; set; }

        public EventResult(String eventName)
        {
            this._name = eventName;
        }
        public EventResult()
        {
            this._name = Result;
        }
        public String getName()
        {
            return this._name;
        }

        public IEventResult FromJson(String json)
        {
            return JsonConvert.DeserializeObject<R>(json, new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            });
        }
    }
}
