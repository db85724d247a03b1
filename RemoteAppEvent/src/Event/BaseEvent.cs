/*
 * Base for the request events here. It holds the event name, an untyped data payload, an Op
 * string, an OpId and a UserName, and maps UseHttpGet to an HTTP verb. The type parameter E is the
 * concrete subclass, so FromJson rebuilds the right derived type. Subclasses supply the sync-name
 * list, the fault result and the success result.
 */
using Newtonsoft.Json;
using System;
using System.Linq.Expressions;
using System.Linq;

namespace RemoteAppEvent.Event
{
    [Serializable]
    public abstract class BaseEvent<E>:IGenericEvent where E : IGenericEvent
    {
        public static String UNKNOWN = "BaseEvent.UNKNOWN";
        public bool UseHttpGet = false;

        public string name { get; set; }
        public Object data { get; set; }
        public string Op { get; set; }
        public string OpId { get; set; }
        public string UserName { get; set; }
        public abstract string[] getSyncEvents();
        public String getName()
        {
            return this.name;
        }
        public void setName(string name)
        {
            this.name = name;
        }

        public Object getData()
        {
            return this.data;
        }

        public void setData(Object data)
        {
            this.data = data;
        }

        public void setOp(string op)
        {
            this.Op = op;
        }

        /// <summary>
        /// An event is async unless its current name appears in getSyncEvents, and a null list also
        /// counts as async. For example, with an empty array, which every subclass shown returns, a
        /// name such as "ApptEvent.Merge" is async.
        /// </summary>
        public bool isAsync()
        {
            string[] syncs = this.getSyncEvents();
            return syncs == null || !syncs.Contains(this.getName());
        }

        public abstract IEventResult FaultResult();

        public string getOp()
        {
            return this.Op;
        }

        public string getHttpMethod()
        {
            if (this.UseHttpGet)
                return "GET";
            else
                return "POST";
        }

        public void setOpId(string opId)
        {
            this.OpId = opId;
        }

        public string getOpId()
        {
            return OpId;
        }

        /// <summary>
        /// Ignores this instance's state and returns a new E parsed from the JSON. It reads ISO
        /// dates with DateTimeZoneHandling.Unspecified, the same settings NetObj.encodePayload
        /// writes with.
        /// </summary>
        public IGenericEvent FromJson(String data)
        {
            return JsonConvert.DeserializeObject<E>(data, new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat,
                DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            });
        }

        public BaseEvent(String eventName)
        {
            this.setName(eventName);
        }

        /// <summary>
        /// The parameterless constructor, which serializers can use, names the event UNKNOWN until
        /// setName is called.
        /// </summary>
        public BaseEvent()
        {
            this.setName(UNKNOWN);
        }

        public abstract IEventResult SuccessResult();
    }
}
