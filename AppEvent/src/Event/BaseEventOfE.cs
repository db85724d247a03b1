/*
 * Base for events of concrete type E: the naming constructor marks the event async unless its name
 * is in getSyncEvents, getHttpMethod gives GET only when UseHttpGet is set, and FromJson builds a
 * new E.
 */
using System;
using System.Linq;
using AppEvent.Result;
using Newtonsoft.Json;

namespace AppEvent.Event
{
    [Serializable]
    public abstract class BaseEvent<E> : BaseEvent, IGenericEvent where E : IGenericEvent
    {
        public static String UNKNOWN = "BaseEvent.UNKNOWN";

        public bool UseHttpGet;

        public BaseEvent(string eventName) : base(eventName)
        {
            var syncOps = getSyncEvents();
            // getSyncEvents runs before the subclass constructor body, and a null list means
            // async; with the list {"Save"}, the name "Save" gives false.
            Asycn = syncOps == null || !syncOps.Contains(eventName);
        }

        public BaseEvent() : base(UNKNOWN)
        {
        }

        public abstract string[] getSyncEvents();

        public new abstract IEventResult FaultResult();


        public new abstract IEventResult SuccessResult();


        public string OpId { get; set; }

        public bool Asycn
        {
            set { _async = value; }
        }

        public string getHttpMethod()
        {
            if (UseHttpGet)
                return "GET";
            return "POST";
        }

        public IGenericEvent FromJson(string data)
        {
            // Returns a new E rather than filling this instance, and dates are read with an
            // unspecified kind.
            return (IGenericEvent) JsonConvert.DeserializeObject<E>(data, new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat
                , DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            });
        }
    }
}
