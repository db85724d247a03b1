/*
 * Declares the contracts for events and their results. IGenericEvent exposes name, data, op and
 * vendor accessors, along with flags for encryption, compression, async mode and whether a result
 * is expected. IEventResult has a success flag, a message and JSON parsing, which EventResult<R>
 * supplies by deserializing into the concrete result type R.
 */
using System;
using AppEvent.Result;
using Newtonsoft.Json;

namespace AppEvent.Event
{
    public interface IEventResult
    {
        bool Success { get; }
        String Msg { get; set; }
        IEventResult FromJson(String json);
    }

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

    [Serializable]
    public class EventResult<R> : EventResult, IEventResult where R : IEventResult
    {
        public IEventResult FromJson(String json)
        {
            // Parses into R rather than into this class, so callers get the concrete result type
            // back. Unspecified zone handling leaves the Kind of parsed DateTime values
            // unspecified.
            return JsonConvert.DeserializeObject<R>(json, new JsonSerializerSettings()
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified,
            });
        }

        public EventResult(String eventName) : base(eventName)
        {
        }

        /// <summary>
        /// A result built without a name falls back to the name held in Result.
        /// </summary>
        public EventResult() : base(Result)
        {
        }
    }
}
