/*
 * Keeps one SignalR hub connection for publishing and receiving entity-change notices on two
 * channels. Callers queue entity ids through SendNotify, NotifyAppt or NotifyEvnt. Connect opens
 * the connection and starts two background loops: one sends the queued ids to the hub's
 * "EntityChange" method while the state is Connected, and one restarts the connection every three
 * seconds whenever it is not connected. Incoming "onEntityChange" messages are matched against
 * handlers registered per caller and channel, and each match runs on its own task. Without a
 * connection, SendNotify hands the notice straight to these local handlers.
 */
using Common.Util;
using Microsoft.AspNet.SignalR.Client;
using Microsoft.AspNet.SignalR.Client.Transports;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace MySchedular.Util
{
    public class SigRClient
    {
        /// <summary>
        /// Sent as the first argument of EntityChange, and matched against the channel keys in
        /// handleEntityChange.
        /// </summary>
        public static string CHANNEL_APPT = "APPT";

        public static string CHANNEL_EVNT = "EVNT";

        /// <summary>
        /// Static, so it is shared by every SigRClient object; it guards maps in Register, both
        /// UnRegister overloads and handleEntityChange.
        /// </summary>
        private static object _lock = new object();

        private IHubProxy serverHub;
        private HubConnection hubConnection;


        private static SigRClient instance = null;

        private string _server;
        private string _syncGroupId;

        /// <summary>
        /// Pending ids for each channel, filled from any thread by NotifyAppt and NotifyEvnt and
        /// drained by DoNotify; an id whose send fails goes back to the end of its queue.
        /// </summary>
        ConcurrentQueue<string> _apptQueue = new ConcurrentQueue<string>();
        ConcurrentQueue<string> _evntQueue = new ConcurrentQueue<string>();

        /// <summary>
        /// Used by Instance, which leaves _server and _syncGroupId null, so no syncGroupId header
        /// is added; such an object is connected by calling Connect with a url.
        /// </summary>
        private SigRClient() { }

        public SigRClient(string server, string syncGroupId)
        {
            _server = server;
            _syncGroupId = syncGroupId;
        }

        /// <summary>
        /// Connects to the server given at construction; notices queued before then are sent once
        /// connected.
        /// </summary>
        public void Start()
        {
            Connect(_server);
        }

        /// <summary>
        /// Creates the shared object on first read and returns that same object on every later
        /// read.
        /// </summary>
        public static SigRClient Instance
        {

            get
            {

                if (instance == null)
                {
                    instance = new SigRClient();
                }
                return instance;
            }
        }

        public void Connect(string url)
        {
            Thread.Sleep(200);
            // With useDefaultUrl set to false, the url is used exactly as given and no "/signalr"
            // path is appended.
            hubConnection = new HubConnection(url, useDefaultUrl: false);

            hubConnection.TraceLevel = TraceLevels.All;
            hubConnection.TraceWriter = Console.Out;

            hubConnection.ConnectionSlow += () =>
            {
                AppUtil.Log(LogLevel.WARNING, "state:" + hubConnection.State.ToString() + ",Connection problems.", "NotifyUtil");
            };

            hubConnection.Closed += () =>
            {
                AppUtil.Log(LogLevel.WARNING, "state:" + hubConnection.State.ToString() + ",Connection closed.", "NotifyUtil");
            };

            hubConnection.Reconnecting += () =>
            {
                AppUtil.Log(LogLevel.WARNING, "state:" + hubConnection.State.ToString() + ",reconnecting", "NotifyUtil");
            };

            hubConnection.Reconnected += () =>
            {
                AppUtil.Log(LogLevel.WARNING, "state:" + hubConnection.State.ToString() + ",reconnected", "NotifyUtil");
            };
            // The token is read once here; DoReconnectHub restarts this same connection, so it
            // keeps sending these headers.
            hubConnection.Headers.Add("token", MySchedular.Com.AppContext.Instance.connProxy.Token);
            if (!string.IsNullOrEmpty(_syncGroupId)) hubConnection.Headers.Add("syncGroupId", _syncGroupId);
            serverHub = hubConnection.CreateHubProxy("Notity");
            // The server pushes a channel and an entity id, which are passed to handleEntityChange
            // for dispatch.
            serverHub.On<string, string>("onEntityChange", (s1, s2) => { this.handleEntityChange(s1, s2); });

            try
            {
                // connect中，不能进行onEntityChange的注册
                hubConnection.Start().Wait();
            }
            catch (Exception ex)
            {
                // A failed first Start is only logged. DoReconnectHub starts the connection again,
                // and DoNotify waits for a Connected state.
                AppUtil.Log(LogLevel.ERROR, ex.Message, "NotifyUtil.Connect");
            }

            //启动动态通知线程
            Task.Factory.StartNew(() => DoNotify());
            // Both loops read the hubConnection field, so they act on whichever connection Connect
            // created last.
            Task.Factory.StartNew(() => DoReconnectHub());

            AppUtil.Log(LogLevel.INFO, hubConnection.State.ToString(), "NotifyUtil.connect");
        }

        /// <summary>
        /// Called from the SignalR receive thread and from SendNotify when there is no connection.
        /// Each handler whose channel key equals s1 starts on its own task, so handlers run outside
        /// the lock and may finish in any order. For example, if callers A and B both register
        /// "APPT", the notice ("APPT", "42") starts two tasks.
        /// </summary>
        private void handleEntityChange(string s1, string s2)
        {
            lock(_lock)
            {
                foreach (var map in this.maps.Values)
                {
                    foreach (KeyValuePair<string, Action<string, string>> pair in map)
                    {
                        if (pair.Key.Equals(s1))
                        {
                            Task.Factory.StartNew(() =>
                            {
                                // The foreach variable is a new variable on each iteration (C# 5
                                // and later), so each task calls its own handler.
                                pair.Value(s1, s2);
                            });
                        }
                    }
                }
            }

        }

        private void handlePing(string s1)
        {
            AppUtil.Log(LogLevel.INFO, s1, "NotifyUtil.handlePing");
        }

        /// <summary>
        /// Maps each caller to its channels, and each channel to one handler, so a caller holds at
        /// most one handler per channel.
        /// </summary>
        private Dictionary<string, Dictionary<string, Action<string, string>>> maps = new Dictionary<string, Dictionary<string, Action<string, string>>>();

        /// <summary>
        /// Registering the same caller and channel again replaces the handler. For example,
        /// Register("f","APPT",h1) followed by Register("f","APPT",h2) leaves only h2.
        /// </summary>
        public void Register(string caller, string channel, Action<string, string> handler)
        {
            lock(_lock)
            {
                if (!maps.Keys.Contains(caller))
                {
                    maps.Add(caller, new Dictionary<string, Action<string, string>>());
                }
                if (maps[caller].Keys.Contains(channel))
                {
                    maps[caller].Remove(channel);
                }
                maps[caller].Add(channel, handler);
            }
        }
        /// <summary>
        /// Drops every channel of the caller; an unknown caller is ignored.
        /// </summary>
        public void UnRegister(string caller)
        {
            lock (_lock)
            {
                if (!maps.Keys.Contains(caller))
                {
                    return;
                }

                maps.Remove(caller);
                return;
            }

        }
        /// <summary>
        /// Removes the caller entry once its last channel is gone, so maps never keeps an empty
        /// inner dictionary.
        /// </summary>
        public void UnRegister(string caller, string channel)
        {
            lock (_lock)
            {
                if (!maps.Keys.Contains(caller))
                {
                    return;
                }

                if (!maps[caller].Keys.Contains(channel))
                {
                    return;
                }

                maps[caller].Remove(channel);
                if (maps[caller].Values.Count == 0)
                {
                    maps.Remove(caller);
                }
            }
        }


        /// <summary>
        /// Loops until hubConnection is null and checks the state every 3 seconds. A failed Start
        /// is logged and tried again on the next round.
        /// </summary>
        private void DoReconnectHub()
        {
            while (true)
            {
                if (hubConnection == null)
                {
                    PopUpUtil.Info("动态通知为空，请退出重新登陆。");
                    return;
                }

                if (hubConnection != null && hubConnection.State != ConnectionState.Connected)
                {
                    AppUtil.Log(LogLevel.WARNING, "state:" + hubConnection.State.ToString() + ",动态通知未连接", "NotifyUtil.DoReconnectHub");
                    if (hubConnection.State == ConnectionState.Reconnecting)
                    {
                        // Stopping a Reconnecting connection moves it to Disconnected, which lets
                        // the next check start it afresh.
                        hubConnection.Stop();
                    }
                    if (hubConnection.State == ConnectionState.Disconnected)
                    {
                        try
                        {
                            hubConnection.Start().Wait();
                            AppUtil.Log(LogLevel.INFO, hubConnection.State.ToString(), "NotifyUtil.DoReconnectHub");
                        }
                        catch (Exception ex)
                        {
                            AppUtil.Log(LogLevel.ERROR, ex.Message, "NotifyUtil.DoReconnectHub");
                        }
                    }
                }
                Thread.Sleep(3000);
            }
        }


        /// <summary>
        /// 通知处理线程
        /// </summary>
        private void DoNotify()
        {
            // While the connection is not Connected, the loop waits 3 seconds at a time. Otherwise
            // each 50 ms round takes at most one id from each queue, which is about 20 ids per
            // channel per second.
            while (true)
            {
                if (hubConnection == null)
                {
                    break;
                }
                if (hubConnection != null && hubConnection.State != ConnectionState.Connected)
                {
                    Thread.Sleep(3000);
                    continue;
                }

                string id;
                if (_apptQueue.TryDequeue(out id))
                {
                    // A separate copy for the lambda, because id is reused by the second
                    // TryDequeue.
                    string id1 = id;
                    Task.Factory.StartNew(() => {
                        try
                        {
                            serverHub.Invoke("EntityChange", CHANNEL_APPT, id1).Wait();
                        }
                        catch (Exception ex)
                        {
                            // Stopping the connection lets DoReconnectHub start it again. The id
                            // is queued again at the tail, so it may be sent after ids that were
                            // queued later.
                            hubConnection.Stop();
                            AppUtil.Log(LogLevel.ERROR, "动态通知失败:" + ex.Message + ",id:" + id1, "NotifyUtil.DoNotify");
                            _apptQueue.Enqueue(id1);
                        }
                    });
                }

                if (_evntQueue.TryDequeue(out id))
                {
                    string id1 = id;
                    Task.Factory.StartNew(() => {
                        try
                        {
                            serverHub.Invoke("EntityChange", CHANNEL_EVNT, id1).Wait();
                        }
                        catch (Exception ex)
                        {
                            hubConnection.Stop();
                            AppUtil.Log(LogLevel.ERROR, "动态通知失败:" + ex.Message + ",id:" + id1, "NotifyUtil.DoNotify");
                            _evntQueue.Enqueue(id1);
                        }
                    });
                }

                Thread.Sleep(50);
            }
        }
        public void NotifyAppt(string entityId)
        {
            _apptQueue.Enqueue(entityId);
        }

        public void NotifyEvnt(string entityId)
        {
            _evntQueue.Enqueue(entityId);
        }

        /// <summary>
        /// Queues a change of the entity on its channel (CHANNEL_APPT or CHANNEL_EVNT). Unconnected
        /// (the local edition never connects), it goes straight to this process's handlers.
        /// </summary>
        public void SendNotify(string channel, string entityId)
        {
            // hubConnection stays null until Connect runs. Before that, a channel other than the
            // two known ones still reaches the handlers; once connected, such a notice is not
            // queued.
            if (hubConnection == null) { handleEntityChange(channel, entityId); return; }
            if (CHANNEL_APPT.Equals(channel)) NotifyAppt(entityId);
            else if (CHANNEL_EVNT.Equals(channel)) NotifyEvnt(entityId);
        }

        /// <summary>
        /// The same notice, sent on behalf of the given user.
        /// </summary>
        public void SendNotify(string user, string channel, string entityId)
        {
            // Only channel and entityId are passed on.
            SendNotify(channel, entityId);
        }

        /// <summary>
        /// Returns at once, while Stop and Dispose run on a background task.
        /// </summary>
        public void Close()
        {
            Task.Factory.StartNew(() => {
                if (hubConnection != null)
                {
                    hubConnection.Stop();
                    hubConnection.Dispose();
                }
            });
        }
    }
}
