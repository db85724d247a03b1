// Stand-in for the cloud service the cloud edition (StartClient) talks to, a server this
// project does not hold. It answers GET /ping, GET /release (the latest release in releases.json
// beside it, in the form the cloud edition's update check reads) and the event path of
// MySchedular.Util.EventDispatcher: an AppEvent-family event runs in this project's own
// EventController, a successful AccessEvent.Login gets a session token that later envelopes must
// carry, and a RemoteAppEvent-family event (the cloud service's own API) comes back as its fault.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using AppEvent.Event;
using AppEvent.Result;
using AppEventHandler.Base;
using Newtonsoft.Json;
using RemoteAppEvent;

namespace CloudServer
{
    public class CloudHost : IDisposable
    {
        /// <summary>
        /// The path EventDispatcher posts its envelopes to.
        /// </summary>
        public const string EventPath = "/event";

        private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
        {
            DateFormatHandling = DateFormatHandling.IsoDateFormat,
            DateTimeZoneHandling = DateTimeZoneHandling.Unspecified
        };

        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, string> sessions = new ConcurrentDictionary<string, string>();
        private readonly string releaseFile;

        /// <param name="url">The address to listen on, such as http://localhost:5080/.</param>
        public CloudHost(string url, string releaseFile)
        {
            this.releaseFile = releaseFile;
            listener.Prefixes.Add(url.EndsWith("/") ? url : url + "/");
        }

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (HttpListenerException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(c => Answer((HttpListenerContext)c), context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath.TrimEnd('/');
            string reply;
            try
            {
                if (path.Equals("/ping", StringComparison.OrdinalIgnoreCase))
                {
                    reply = "pong";
                }
                else if (path.Equals("/release", StringComparison.OrdinalIgnoreCase))
                {
                    reply = File.Exists(releaseFile) ? File.ReadAllText(releaseFile) : "{}";
                }
                else if (path.Equals(EventPath, StringComparison.OrdinalIgnoreCase))
                {
                    string body = context.Request.HttpMethod == "GET"
                        ? context.Request.QueryString["obj"]
                        : new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
                    reply = JsonConvert.SerializeObject(Handle(JsonConvert.DeserializeObject<NetObj>(body)));
                }
                else
                {
                    context.Response.StatusCode = 404;
                    reply = "";
                }
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 400;
                reply = e.Message;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            try
            {
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (HttpListenerException)
            {
                // The caller went away, or the host was stopped, before the answer was written.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        /// <summary>
        /// Runs the envelope's event and answers with its result in an envelope.
        /// </summary>
        public NetObj Handle(NetObj envelope)
        {
            NetObj answer = new NetObj { Start = DateTime.Now };
            Type type = EventType(envelope.PayloadName);
            if (type == null)
            {
                answer.Msg = "Unknown event " + envelope.PayloadName + ".";
                return answer;
            }

            // An empty instance only reads the data: FromJson makes the event as its type allows,
            // so one without a parameterless constructor (PrePurchasedItemEvent) is made too.
            object result;
            if (typeof(RemoteAppEvent.Event.IGenericEvent).IsAssignableFrom(type))
            {
                var ev = ((RemoteAppEvent.Event.IGenericEvent)RuntimeHelpers.GetUninitializedObject(type)).FromJson(envelope.Data);
                var fault = ev.FaultResult();
                fault.Msg = ev.getName() + " belongs to the cloud service, which is not part of this project.";
                result = fault;
            }
            else
            {
                var ev = ((IGenericEvent)RuntimeHelpers.GetUninitializedObject(type)).FromJson(envelope.Data);
                string user;
                bool signingIn = ev is AccessEvent;
                if (!signingIn && (envelope.Token == null || !sessions.TryGetValue(envelope.Token, out user)))
                {
                    answer.Msg = "No valid session token: sign in first.";
                    return answer;
                }
                EventResult r = new EventController().processEvent(ev);
                AccessEventResult access = r as AccessEventResult;
                if (access != null && access.Success && access.LoginOK && AccessEvent.Login.Equals(ev.getName()))
                {
                    access.Token = Guid.NewGuid().ToString("N");
                    sessions[access.Token] = ((AccessEvent)ev).UserName;
                }
                result = r;
            }
            answer.encodePayload(result);
            answer.Success = true;
            answer.End = DateTime.Now;
            return answer;
        }

        /// <summary>
        /// An event type of either family by its full name; null for anything else.
        /// </summary>
        private static Type EventType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            Type type = typeof(AccessEvent).Assembly.GetType(name) ?? typeof(NetObj).Assembly.GetType(name);
            bool isEvent = type != null && !type.IsAbstract
                && (typeof(IGenericEvent).IsAssignableFrom(type) || typeof(RemoteAppEvent.Event.IGenericEvent).IsAssignableFrom(type))
                && !typeof(EventResult).IsAssignableFrom(type);
            return isEvent ? type : null;
        }
    }
}
