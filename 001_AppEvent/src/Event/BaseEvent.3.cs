using System;

using AppEvent.Event;

namespace AppEvent.Event {

    /// <summary>
    /// Marked serializable so requests can cross process or wire boundaries; every subclass must
    /// stay serializable too.
    /// </summary>
    [Serializable]
    public abstract class BaseEvent : EventArgs, IGenericEvent {
        private String name;
        private Object data;
     
        public String Op;
        public string UserName;
        public string Pass;
        public string ProdVer;
    
        private bool encrypted = false;
        /// <summary>
        /// Compression defaults on and encryption off until a caller changes them.
        /// </summary>
        private bool compressed = true;
        /// <summary>
        /// Defaults to true, so a reply is expected unless this field is cleared.
        /// </summary>
        public bool _expectREsult = true;

        public abstract EventResult FaultResult();
        public abstract EventResult SuccessResult();

        /// <summary>
        /// The event name identifies the operation; results reuse it to signal success or fault.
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


        public void setOp(string op)
        {
            this.Op = op;
        }
        public bool expectResult() {
            return _expectREsult;
        }

        /// <summary>
        /// Stores credentials and product version as plain public fields carried with the request.
        /// </summary>
        public void setLogiInfo(string userName, string pass, string prodVer)
        {
            this.UserName = userName;
            this.Pass = pass;
            this.ProdVer = prodVer;
        }
    }

}
