using System;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using AppEvent;
using Newtonsoft.Json;
using RemoteAppEvent;
using MySchedular.Com;
using EventResult = AppEvent.Event.EventResult;

namespace MySchedular.Util
{
    public interface IEventDispatcher
    {
        EventResult Dispatch(AppEvent.Event.IGenericEvent ev);

        EventResult Dispatch(AppEvent.Event.IGenericEvent ev, EventHandler<EventResult> handler);

        dynamic Dispatch(RemoteAppEvent.Event.IGenericEvent ev);

        dynamic Dispatch(RemoteAppEvent.Event.IGenericEvent ev, EventHandler<RemoteAppEvent.Event.IEventResult> handler);

        R Dispatch<E, R>(E ev) where E : AppEvent.Event.IGenericEvent where R : EventResult;
    }

    /// <summary>
    /// The one way from the screens to the backend. An AppEvent-family event runs in this process
    /// when AppContext.EventController is set (the local edition); otherwise, as every
    /// RemoteAppEvent-family event, it goes to connProxy's server over HTTP in a NetObj envelope.
    /// Whatever fails comes back as the event's FaultResult with its Msg, never as an exception.
    /// </summary>
    public class EventDispatcher : IEventDispatcher
    {
        /// <summary>
        /// Where the server takes the envelopes: {ServerUrl}/event.
        /// </summary>
        public const string EventPath = "/event";

        private static readonly EventDispatcher instance = new EventDispatcher();

        public static EventDispatcher Instance
        {
            get { return instance; }
        }

        public EventResult Dispatch(AppEvent.Event.IGenericEvent ev)
        {
            try
            {
                IEventController controller = AppContext.Instance.EventController;
                if (controller != null)
                {
                    return controller.processEvent(ev);
                }
                string data = Send(ev, ev.GetType().FullName);
                return (EventResult)ev.FaultResult().FromJson(data);
            }
            catch (Exception e)
            {
                EventResult fault = (EventResult)ev.FaultResult();
                fault.Msg = e.Message;
                return fault;
            }
        }

        /// <summary>
        /// With no handler the event runs at once and its result is returned. With one, it runs
        /// on a worker and null is returned; the handler then gets the result on the calling
        /// thread's context (the UI thread when called from it), or on the worker when there is
        /// none.
        /// </summary>
        public EventResult Dispatch(AppEvent.Event.IGenericEvent ev, EventHandler<EventResult> handler)
        {
            if (handler == null)
            {
                return Dispatch(ev);
            }
            RunThenCallBack(() => Dispatch(ev), handler);
            return null;
        }

        /// <summary>
        /// The result is the event's own result type (its members read as the callers name them).
        /// </summary>
        public dynamic Dispatch(RemoteAppEvent.Event.IGenericEvent ev)
        {
            try
            {
                string data = Send(ev, ev.GetType().FullName);
                return ev.FaultResult().FromJson(data);
            }
            catch (Exception e)
            {
                RemoteAppEvent.Event.IEventResult fault = ev.FaultResult();
                fault.Msg = e.Message;
                return fault;
            }
        }

        public dynamic Dispatch(RemoteAppEvent.Event.IGenericEvent ev, EventHandler<RemoteAppEvent.Event.IEventResult> handler)
        {
            if (handler == null)
            {
                return Dispatch(ev);
            }
            RunThenCallBack(() => (RemoteAppEvent.Event.IEventResult)Dispatch(ev), handler);
            return null;
        }

        public R Dispatch<E, R>(E ev) where E : AppEvent.Event.IGenericEvent where R : EventResult
        {
            return (R)Dispatch(ev);
        }

        /// <summary>
        /// Runs the dispatch on a worker, then hands its result to the handler on the calling
        /// thread's context, or on the worker when there is none.
        /// </summary>
        private void RunThenCallBack<R>(Func<R> dispatch, EventHandler<R> handler)
        {
            SynchronizationContext caller = SynchronizationContext.Current;
            Task.Factory.StartNew(() =>
            {
                R result = dispatch();
                if (caller == null)
                {
                    handler(this, result);
                }
                else
                {
                    caller.Send(s => handler(this, result), null);
                }
            });
        }

        /// <summary>
        /// Posts the event (or gets it, when the event asks for GET) to the server of connProxy
        /// and returns the reply envelope's Data, the result as JSON.
        /// </summary>
        private static string Send(object ev, string payloadName)
        {
            MyClientProxy proxy = AppContext.Instance.connProxy;
            if (proxy == null || string.IsNullOrEmpty(proxy.ServerUrl))
            {
                throw new InvalidOperationException("No server to send " + payloadName + " to.");
            }
            NetObj envelope = new NetObj { UserName = proxy.UserName, Token = proxy.Token, Start = DateTime.Now };
            envelope.encodePayload(ev);
            string body = JsonConvert.SerializeObject(envelope);

            MethodInfo getHttpMethod = ev.GetType().GetMethod("getHttpMethod", Type.EmptyTypes);
            string method = getHttpMethod == null ? "POST" : (string)getHttpMethod.Invoke(ev, null);
            string url = proxy.ServerUrl.TrimEnd('/') + EventPath;

            string reply;
            using (MyWebClient client = new MyWebClient())
            {
                client.Encoding = Encoding.UTF8;
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                reply = "GET".Equals(method)
                    ? client.DownloadString(url + "?obj=" + Uri.EscapeDataString(body))
                    : client.UploadString(url, method, body);
            }
            NetObj answer = JsonConvert.DeserializeObject<NetObj>(reply);
            if (answer == null || string.IsNullOrEmpty(answer.Data))
            {
                throw new InvalidOperationException(answer == null || string.IsNullOrEmpty(answer.Msg) ? "No reply to " + payloadName + "." : answer.Msg);
            }
            return answer.Data;
        }
    }
}
