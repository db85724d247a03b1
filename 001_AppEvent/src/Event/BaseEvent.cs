using System;
using System.Linq;
using AppEvent.Result;
using Newtonsoft.Json;

namespace AppEvent.Event
{
    /// <summary>
    /// Base of every request. E is the concrete event type that FromJson deserializes into.
    /// </summary>
    [Serializable]
    public abstract class BaseEvent<E> : IGenericEvent where E : IGenericEvent
    {
        public static String UNKNOWN = "BaseEvent.UNKNOWN";

        /// <summary>
        /// The field is public, so JSON round-trips it. A deserialized event keeps the flag the
        /// sender computed and does not recompute it.
        /// </summary>
        public bool _async;

        /// <summary>
        /// Defaults to true, and no setter is shown here.
        /// </summary>
        public bool _expectREsult = true;
        /// <summary>
        /// Compression is on by default. Encryption is off until setEncrypted is called.
        /// </summary>
        private bool compressed = true;

        private bool encrypted;
        public string OpVenderId;

        public string Pass;
        public string ProdVer;

        public bool UseHttpGet;

        /// <summary>
        /// Async is derived from the name. A name missing from getSyncEvents, or a null list, makes
        /// the event async. For example, ApptEvent("ApptEvent.Merge") is sync but
        /// ApptEvent("ApptEvent.FindItems") is async.
        /// </summary>
        public BaseEvent(string eventName)
        {
            setName(eventName);
            // This is a virtual call made from the base constructor. Overrides must not depend on
            // subclass fields, which are not yet initialized here.
            var syncOps = getSyncEvents();
            Asycn = syncOps == null || !syncOps.Contains(eventName);
        }

        /// <summary>
        /// Used by deserialization. It leaves _async false, and JSON then overwrites the name.
        /// </summary>
        public BaseEvent()
        {
            setName(UNKNOWN);
        }

        public abstract string[] getSyncEvents();

        public abstract IEventResult FaultResult();


        public abstract IEventResult SuccessResult();


        public string name { get; set; }

        public object data { get; set; }

        public string getName()
        {
            return name;
        }

        public void setName(string name)
        {
            this.name = name;
        }

        public object getData()
        {
            return data;
        }

        public void setData(object data)
        {
            this.data = data;
        }

        public bool isEncrypted()
        {
            return encrypted;
        }

        public void setEncrypted(bool encrypted)
        {
            this.encrypted = encrypted;
        }

        public bool isCompressed()
        {
            return compressed;
        }

        public void setCompressed(bool compressed)
        {
            this.compressed = compressed;
        }


        public string Op { get; set; }
        public string OpId { get; set; }
        public string UserName { get; set; }

        public void setOp(string op)
        {
            Op = op;
        }

        public void setOpVender(string venderId)
        {
            OpVenderId = venderId;
        }

        public bool expectResult()
        {
            return _expectREsult;
        }

        public void setLogiInfo(string userName, string pass, string prodVer)
        {
            UserName = userName;
            Pass = pass;
            ProdVer = prodVer;
        }

        public bool isAsync()
        {
            return _async;
        }

        /// <summary>
        /// This property only has a setter. Read the value back through isAsync.
        /// </summary>
        public bool Asycn
        {
            set { _async = value; }
        }

        public string getOp()
        {
            return Op;
        }

        /// <summary>
        /// Defaults to POST unless UseHttpGet is set.
        /// </summary>
        public string getHttpMethod()
        {
            if (UseHttpGet)
                return "GET";
            return "POST";
        }

        public string getOpVender()
        {
            return OpVenderId;
        }

        /// <summary>
        /// ISO dates with unspecified kind, so times are taken as written with no UTC or local
        /// conversion. The argument name hides the data property.
        /// </summary>
        public IGenericEvent FromJson(string data)
        {
            return (IGenericEvent) JsonConvert.DeserializeObject<E>(data, new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat
                , DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            });
        }
    }
}
