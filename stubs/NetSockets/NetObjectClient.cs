// Stand-in for NetSockets, which no package registry serves: the client side of a connection to
// NetObjectServer.
using System;
using System.Net.Sockets;
using System.Threading;

namespace NetSockets
{
    public class NetObjectClient
    {
        private NetObjectStream stream;

        public event NetReceivedEventHandler<NetObject> OnReceived;
        public event NetConnectedEventHandler OnConnected;
        public event NetDisconnectedEventHandler OnDisconnected;

        public bool IsConnected
        {
            get { return stream != null && stream.IsActive; }
        }

        /// <summary>
        /// False when the server cannot be reached.
        /// </summary>
        public bool TryConnect(string host, int port)
        {
            try
            {
                stream = new NetObjectStream(new TcpClient(host, port));
            }
            catch (SocketException)
            {
                return false;
            }
            if (OnConnected != null) OnConnected(this, new NetConnectedEventArgs());
            var current = stream;
            new Thread(() => Read(current)) { IsBackground = true }.Start();
            return true;
        }

        public void Send(NetObject obj)
        {
            stream.Send(obj);
        }

        public void Disconnect()
        {
            if (stream != null) stream.Close();
        }

        private void Read(NetObjectStream current)
        {
            try
            {
                NetObject obj;
                while ((obj = current.Receive()) != null)
                {
                    if (OnReceived != null) OnReceived(this, new NetReceivedEventArgs<NetObject> { Data = obj });
                }
            }
            catch (Exception)
            {
                // A broken connection ends the reading.
            }
            current.Close();
            if (OnDisconnected != null) OnDisconnected(this, new NetDisconnectedEventArgs());
        }
    }
}
