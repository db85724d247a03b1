using System;
using AppEvent.Result;
using Newtonsoft.Json;

namespace AppEvent.Event
{
    /// <summary>
    /// Common reply contract; Success comes from the reply's name.
    /// </summary>
    public interface IEventResult
    {
        bool Success { get; }
        String Msg { get; set; }
        IEventResult FromJson(String json);
    }

    /// <summary>
    /// Operation contract carrying name, payload, login details and flags for encryption,
    /// compression, async and expected reply.
    /// </summary>
    public interface IGenericEvent
    {
        String getName();
        void setName(String name);
        Object getData();
        void setData(Object data);
        bool isEncrypted();
        void setEncrypted(bool encrypted);
        bool isCompressed();
        void setCompressed(bool compressed);
        void setOp(String op);
        void setOpVender(string venderId);
        String getOpVender();
        String getOp();
        void setLogiInfo(string userName, string pass, string prodVer);

        bool isAsync();

        bool expectResult();

        IEventResult FaultResult();
        IEventResult SuccessResult();
        IGenericEvent FromJson(string data);
    }

    /// <summary>
    /// Reply base; R is the concrete reply type FromJson returns.
    /// </summary>
    [Serializable]
    public class EventResult<R> : IEventResult where R : IEventResult
    {
        public static String Result = "ResultEvent.Result";
        public static String Fault = "ResultEvent.Fault";

        public String Msg { get; set; }
        public bool AccessDenied;

        /// <summary>
        /// True only when the name equals Result; a reply under any other name, not just Fault,
        /// reads as failed.
        /// </summary>
        public bool Success
        {
            get { return EventResult<R>.Result.Equals(getName()); }
        }

        public String getName()
        {
            return _name;
        }

        /// <summary>
        /// Dates are read as ISO strings with Unspecified kind, so no time zone shift is applied on
        /// the receiver.
        /// </summary>
        public IEventResult FromJson(String json)
        {
            return JsonConvert.DeserializeObject<R>(json, new JsonSerializerSettings()
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified,
            });
        }

        /// <summary>
        /// Public so the serializer keeps the name, since Success depends on it.
        /// </summary>
        public String _name = EventResult<R>.Result;

        public EventResult(String eventName)
        {
            _name = eventName;
        }

        /// <summary>
        /// A parameterless reply starts in the success state.
        /// </summary>
        public EventResult()
        {
            _name = EventResult<R>.Result;
        }
    }
}
