// Stand-in for NetSockets, which no package registry serves: a TCP server that accepts clients,
// raises an event for each connection change and each object received, and sends objects back.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace NetSockets
{
    public class NetObjectServer
    {
        private TcpListener listener;
        private int maxClients;
        private readonly ConcurrentDictionary<Guid, NetObjectStream> streams = new ConcurrentDictionary<Guid, NetObjectStream>();

        public NetEchoMode EchoMode { get; set; }

        public event NetStartedEventHandler OnStarted;
        public event NetStoppedEventHandler OnStopped;
        public event NetClientConnectedEventHandler OnClientConnected;
        public event NetClientAcceptedEventHandler OnClientAccepted;
        public event NetClientRejectedEventHandler OnClientRejected;
        public event NetClientDisconnectedEventHandler OnClientDisconnected;
        public event NetClientReceivedEventHandler<NetObject> OnReceived;

        public bool IsOnline
        {
            get { return listener != null; }
        }

        public Guid[] Clients
        {
            get { return streams.Keys.ToArray(); }
        }

        public IDictionary<Guid, NetObjectStream> ClientStreams
        {
            get { return streams; }
        }

        /// <summary>
        /// Listens on the address and port; a client beyond maxClients (0 for no limit) is
        /// rejected. A port in use throws SocketException.
        /// </summary>
        public void Start(IPAddress address, int port, int maxClients)
        {
            this.maxClients = maxClients;
            listener = new TcpListener(address, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start(listener);
            if (OnStarted != null) OnStarted(this, new NetStartedEventArgs());
        }

        public void Stop()
        {
            if (listener == null) return;
            listener.Stop();
            listener = null;
            DisconnectAll();
            if (OnStopped != null) OnStopped(this, new NetStoppedEventArgs());
        }

        public void DisconnectClient(Guid id)
        {
            NetObjectStream stream;
            if (streams.TryGetValue(id, out stream)) stream.Close();
        }

        public void DisconnectAll()
        {
            foreach (var stream in streams.Values) stream.Close();
        }

        private void Accept(object state)
        {
            var tcp = (TcpListener)state;
            while (true)
            {
                TcpClient client;
                try
                {
                    client = tcp.AcceptTcpClient();
                }
                catch (SocketException)
                {
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                Guid id = Guid.NewGuid();
                if (maxClients > 0 && streams.Count >= maxClients)
                {
                    if (OnClientRejected != null) OnClientRejected(this, new NetClientRejectedEventArgs { Guid = id });
                    client.Close();
                    continue;
                }
                var stream = new NetObjectStream(client);
                streams[id] = stream;
                if (OnClientConnected != null) OnClientConnected(this, new NetClientConnectedEventArgs { Guid = id });
                if (OnClientAccepted != null) OnClientAccepted(this, new NetClientAcceptedEventArgs { Guid = id });
                new Thread(() => Read(id, stream)) { IsBackground = true }.Start();
            }
        }

        private void Read(Guid id, NetObjectStream stream)
        {
            try
            {
                NetObject obj;
                while ((obj = stream.Receive()) != null)
                {
                    if (OnReceived != null) OnReceived(this, new NetClientReceivedEventArgs<NetObject> { Guid = id, Data = obj });
                }
            }
            catch (Exception)
            {
                // A broken connection or an unreadable object ends this client.
            }
            NetObjectStream removed;
            streams.TryRemove(id, out removed);
            stream.Close();
            if (OnClientDisconnected != null) OnClientDisconnected(this, new NetClientDisconnectedEventArgs { Guid = id });
        }
    }
}
