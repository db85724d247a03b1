/*
 * Provides the non-generic abstract base: an EventArgs that implements IGenericEvent and holds
 * what every event carries besides its own payload. That shared state is the name, an untyped data
 * object, operator and vender ids, UserName, Pass, ProdVer, and flags for async, encryption,
 * compression and whether a result is expected. Get/set methods wrap these members. The
 * interface's result factories are bridged to public virtuals returning EventResult. FromJson
 * builds a fresh instance of the receiver's own runtime type from JSON text.
 */
using System;
using Newtonsoft.Json;

using AppEvent.Event;

namespace AppEvent.Event {

    [Serializable]
    public abstract class BaseEvent : EventArgs, IGenericEvent {
        public string name { get; set; }

        /// <summary>
        /// Typed object, so any payload fits, and a reader must cast it to the expected type.
        /// </summary>
        public object data { get; set; }
     
        public String Op;
        public string UserName;
        public string Pass;
        public string ProdVer;
        public string OpVenderId;

        /// <summary>
        /// Has no setter method; isAsync reads it, and it changes only when the public field is
        /// assigned.
        /// </summary>
        public bool _async;
    
        /// <summary>
        /// encrypted starts false and compressed starts true. Both are private, so only
        /// setEncrypted and setCompressed change them.
        /// </summary>
        private bool encrypted = false;
        private bool compressed = true;
        /// <summary>
        /// Starts true; expectResult returns it, and like _async it is changed only by assigning
        /// the field directly.
        /// </summary>
        public bool _expectREsult = true;

        /// <summary>
        /// The reply as an EventResult. An event of the generic family answers through its own
        /// FaultResult/SuccessResult, which IGenericEvent reaches; one of this family overrides these.
        /// </summary>
        public virtual EventResult FaultResult() {
            return (EventResult)((IGenericEvent)this).FaultResult();
        }

        public virtual EventResult SuccessResult() {
            return (EventResult)((IGenericEvent)this).SuccessResult();
        }

        /// <summary>
        /// Explicit interface members forward to the public virtuals, so a caller holding
        /// IGenericEvent and one holding the class reach the same override.
        /// </summary>
        IEventResult IGenericEvent.FaultResult() {
            return FaultResult();
        }

        IEventResult IGenericEvent.SuccessResult() {
            return SuccessResult();
        }

        /// <summary>
        /// The only constructor declared here stores the name through setName. An event built this
        /// way starts with its name set and data null.
        /// </summary>
        public BaseEvent(String eventName) {
            setName(eventName);
        }

        public String getName() {
            return name;
        }

        public void setName(String name) {
            this.name = name;
        }

        public Object getData() {
            return data;
        }

        public void setData(object data) {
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


        /// <summary>
        /// setOp and setOpVender assign the public fields Op and OpVenderId; getOp and getOpVender
        /// return them unchanged.
        /// </summary>
        public void setOp(string op)
        {
            this.Op = op;
        }

        public void setOpVender(string venderId)
        {
            OpVenderId = venderId;
        }

        public string getOp()
        {
            return Op;
        }

        public string getOpVender()
        {
            return OpVenderId;
        }

        public bool isAsync()
        {
            return _async;
        }

        /// <summary>
        /// Deserializes into GetType(), the runtime type of the instance it is called on, so
        /// calling it on an AccountEvent yields a new AccountEvent. The receiver itself is not
        /// modified.
        /// </summary>
        IGenericEvent IGenericEvent.FromJson(string data)
        {
            return (IGenericEvent) JsonConvert.DeserializeObject(data, GetType(), new JsonSerializerSettings
            {
                DateFormatHandling = DateFormatHandling.IsoDateFormat
                , DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
            });
        }
        public bool expectResult() {
            return _expectREsult;
        }

        /// <summary>
        /// Sets UserName, Pass and ProdVer in one call; apart from this method they change only
        /// through their public fields.
        /// </summary>
        public void setLogiInfo(string userName, string pass, string prodVer)
        {
            this.UserName = userName;
            this.Pass = pass;
            this.ProdVer = prodVer;
        }
    }

}
