using System;

namespace RemoteAppEvent.Event
{
    /// <summary>
    /// Result returned for every request. Success is read-only, and the failure reason goes in Msg
    /// and ErrorCode.
    /// </summary>
    public interface IEventResult
    {
        IEventResult FromJson(string json);

        bool Success { get; }
        String Msg { get; set; }
        ErrCode ErrorCode { get; set; }
    }

    /// <summary>
    /// Common contract for every request message. It covers name, payload, operation ids, async
    /// flag, outcome factories, HTTP method and JSON round trip.
    /// </summary>
    public interface IGenericEvent
    {
        string getName();
        void setName(string name);
        Object getData();
        void setData(Object data);
        void setOp(string op);
        void setOpId(string opId);
        String getOp();
        String getOpId();
        bool isAsync();
 
        //Get Fault result when exception thrown.
        IEventResult FaultResult();

        //Get Success result when event executed successfully.
        IEventResult SuccessResult();

        //Specify which method of Http request should send to server when calling Restful api
        string getHttpMethod();
        /// <summary>
        /// Rebuilds a request from JSON text.
        /// </summary>
        IGenericEvent FromJson(string data);
    }
}
